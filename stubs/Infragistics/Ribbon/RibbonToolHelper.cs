// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010, ElementKeyTipProvider). Compiled into InfragisticsWindows (005).
// The properties the ribbon's tools share (caption, key tip), added to each tool with AddOwner.
using System;
using System.Windows;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// The shared properties of the ribbon's tools, and the check of a key tip.
    /// </summary>
    public static class RibbonToolHelper
    {
        #region Const
        private const int MAX_KEY_TIP_LENGTH = 3;
        #endregion

        #region Dependency properties
        /// <summary>The caption of a tool (sets HasCaption).</summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.RegisterAttached(
            "Caption", typeof(string), typeof(RibbonToolHelper), new FrameworkPropertyMetadata(null, OnCaptionChanged));

        private static readonly DependencyPropertyKey HasCaptionPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "HasCaption", typeof(bool), typeof(RibbonToolHelper), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

        /// <summary>Whether a tool has a caption.</summary>
        public static readonly DependencyProperty HasCaptionProperty = HasCaptionPropertyKey.DependencyProperty;

        /// <summary>The key tip of a tool: one to three letters or digits (null or empty: none).</summary>
        public static readonly DependencyProperty KeyTipProperty = DependencyProperty.RegisterAttached(
            "KeyTip", typeof(string), typeof(RibbonToolHelper), new FrameworkPropertyMetadata(null), IsValidKeyTip);
        #endregion

        #region Method
        /// <summary>
        /// Throws ArgumentException where p_keyTip is not a key tip: one to three letters or digits (null or empty: none).
        /// </summary>
        public static void ValidateKeyTip(string p_keyTip)
        {
            if (!IsValidKeyTip(p_keyTip))
            {
                throw new ArgumentException(string.Format(
                    "'{0}' is not a key tip: a key tip has one to {1} letters or digits.", p_keyTip, MAX_KEY_TIP_LENGTH), "p_keyTip");
            }
        }

        /// <summary>
        /// Whether p_value is a key tip: null, empty, or one to three letters or digits.
        /// </summary>
        internal static bool IsValidKeyTip(object p_value)
        {
            string keyTip = p_value as string;
            if (string.IsNullOrEmpty(keyTip))
            {
                return p_value == null || p_value is string;
            }

            if (keyTip.Length > MAX_KEY_TIP_LENGTH)
            {
                return false;
            }

            foreach (char ch in keyTip)
            {
                if (!char.IsLetterOrDigit(ch))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Events
        private static void OnCaptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(HasCaptionPropertyKey, string.IsNullOrEmpty((string)e.NewValue) ? KnownBoxes.FalseBox : KnownBoxes.TrueBox);
        }
        #endregion
    }
}

/*
 * Builds key tip providers that let keyboard users reach and operate WPF elements.
 * AddDefaultKeyTips checks the element's type and routes it to one Add overload, which wraps the
 * element in an ElementKeyTip configured through delegates. An activation delegate does the work,
 * and an optional child-provider delegate turns the tip into a container whose child tips are
 * built only when it is activated. Child tips come from the visual tree (AddDescendantKeyTips) or
 * from item containers (AddItems), and any element with its own attached provider supplies its own
 * tips. Button clicks go through a reflected ButtonBase method cached by the static constructor,
 * with UI Automation patterns as the fallback.
 */
using System;
using Infragistics.Windows.Editors;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace Infragistics.Windows.Ribbon
{
	/// <summary>
	/// Class that can create <see cref="IKeyTip"/> providers that can activate a specific <see cref="FrameworkElement"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">This class can be used to manually assign an <see cref="ElementKeyTipProvider"/> to
	/// a specific <see cref="FrameworkElement"/>. For elements that appear within the Application Menu, a key tip provider will
	/// be automatically assigned but in cases where a <b>KeyTip</b> appear over a ribbon element that does not
	/// currently have a <see cref="KeyTip"/> assigned it may be necessary to specify this directly to the element.</para>
	/// </remarks>
	public class ElementKeyTipProvider 
	{
		#region Private Members

		/// <summary>
		/// Reflection handle to a non-public ButtonBase instance method. It stays null when the
		/// lookup finds nothing or throws, and InvokeClick then uses the automation peer path
		/// instead.
		/// </summary>
		private static readonly MethodInfo _buttonOnClickMethod;
		/// <summary>
		/// Passed as the preferred key tip to the providers that GetKeyTips builds; when it is null
		/// or empty, each provider falls back to the key tip attached to its element.
		/// </summary>
		private string _keyTip;

		#endregion //Private Members	
    
		#region Constructors

		/// <summary>
		/// Runs once before the type is first used; any exception from the lookup is swallowed, so
		/// a failed reflection call cannot stop the type from initializing.
		/// </summary>
		static ElementKeyTipProvider()
		{
			try
			{
				_buttonOnClickMethod = typeof(ButtonBase).GetMethod
				(
					"AutomationButtonBaseClick",
					BindingFlags.NonPublic | BindingFlags.Instance
				);
			}
			catch (Exception)
			{ 
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementKeyTipProvider"/> class
		/// </summary>
		public ElementKeyTipProvider()
		{ 
		}

		#endregion Constructors

		#region Public Properties

		#region KeyTip

		/// <summary>
		/// Returns or sets the preferred key tip for the element.
		/// </summary>
		public string KeyTip
		{
			get { return this._keyTip; }
			set
			{
				// Validation runs before the assignment, so if it throws, the previously stored
				// key tip is kept.
				RibbonToolHelper.ValidateKeyTip(value);
				this._keyTip = value;
			}
		}

		#endregion //KeyTip

		#endregion //Public Properties

		#region ElementKeyTip Class

		/// <summary>
		/// Adapts one FrameworkElement to both key tip interfaces. Its behavior comes from
		/// delegates, not subclasses: setting GetKeyTipProvidersAction makes it act as a container,
		/// and leaving it null makes it a leaf tip.
		/// </summary>
		private class ElementKeyTip : IKeyTip, IKeyTipContainer
		{
			#region Private Members

			/// <summary>
			/// Set only by the constructor, after a null check; Equals compares providers by this
			/// reference.
			/// </summary>
			private FrameworkElement _element;

			#endregion //Private Members	
    
			#region Constructor

			public ElementKeyTip(FrameworkElement element)
			{
				CoreUtilities.ValidateNotNull(element, "element");
				this._element = element;
			}

			#endregion //Constructor

			#region Public Members

			#region Alignment

			public KeyTipAlignment Alignment { get; set; }

			#endregion //Alignment

			#region Element

			public FrameworkElement Element
			{
				get { return this._element; }
			} 
			#endregion //Element

			#region Location

			public Point Location { get; set; }

			#endregion //Location

			#region ActivateAction

			/// <summary>
			/// Does the element-specific work and returns whether activation succeeded; when it is
			/// null, Activate reports success and does nothing beyond possibly bringing the element
			/// into view.
			/// </summary>
			public Func<ElementKeyTip, bool>
				ActivateAction { get; set; }

			#endregion //ActivateAction	
    
			#region ActivationBehavior

			public KeyTipActivationBehavior ActivationBehavior { get; set;}

			#endregion //ActivationBehavior

			#region DeactivateAction

			/// <summary>
			/// Called only from IKeyTipContainer.Deactivate; submenu headers use it to close the
			/// submenu they opened.
			/// </summary>
			public Action<ElementKeyTip>
				DeactivateAction { get; set; }

			#endregion //DeactivateAction	
    
			#region GetKeyTipProvidersAction

			/// <summary>
			/// A non-null value makes GetContainer return this instance and supplies the child
			/// tips; it runs after ActivateAction, which is how expanders and tabs realize their
			/// content first.
			/// </summary>
			public Func<ElementKeyTip, IKeyTip[]>
				GetKeyTipProvidersAction { get; set; }

			#endregion //GetKeyTipProvidersAction

			#region PreferredKeyTip

			public string PreferredKeyTip { get; set; }

			#endregion //PreferredKeyTip

			#endregion //Public Members

			#region Private Members

			#region GetDefaultCaption

			/// <summary>
			/// Unwraps headers and content recursively until it reaches a TextBlock or a plain
			/// object. HeaderedContentControl is tested before ContentControl, which it derives
			/// from, so a header wins over content. Example: a Button whose Content is a TextBlock
			/// with Text "Save" yields "Save"; non-text content yields its ToString(), and null
			/// yields null.
			/// </summary>
			private static string GetDefaultCaption(object o)
			{
				if (o is HeaderedContentControl)
					return GetDefaultCaption(((HeaderedContentControl)o).Header);

				if (o is HeaderedItemsControl)
					return GetDefaultCaption(((HeaderedItemsControl)o).Header);

				if (o is ContentControl)
					return GetDefaultCaption(((ContentControl)o).Content);

				if (o is TextBlock)
					return ((TextBlock)o).Text;

				return o == null ? null : o.ToString();
			}

			#endregion // GetDefaultCaption

			#endregion //Private Members	

			#region IKeyTip Members

			bool IKeyTip.Activate()
			{
				// Brings the element into view when it is a container or when its behavior is
				// anything other than DismissKeyTipsAndDeactivateContainers; a leaf tip with that
				// behavior is not scrolled.
				if (GetKeyTipProvidersAction != null || ActivationBehavior != KeyTipActivationBehavior.DismissKeyTipsAndDeactivateContainers)
					this._element.BringIntoView();

				return ActivateAction == null ? true : ActivateAction(this);
			}

			KeyTipAlignment IKeyTip.Alignment
			{
				get { return this.Alignment; }
			}

			string IKeyTip.AutoGeneratePrefix
			{
				get { return "Y"; }
			}

			string IKeyTip.Caption
			{
				get
				{
					return GetDefaultCaption(this._element);
				}
			}

			KeyTipActivationBehavior IKeyTip.ActivationBehavior
			{
				get { return this.ActivationBehavior; }
			}

			bool IKeyTip.IsEnabled
			{
				get
				{
					return this._element.IsEnabled;
				}
			}

			bool IKeyTip.IsVisible
			{
				get
				{
					return this._element.IsVisible;
				}
			}

			string IKeyTip.KeyTipValue
			{
				get
				{
					// An explicit PreferredKeyTip wins; otherwise the key tip attached to the
					// element is used, which may itself be null.
					var preferredKeyTip = this.PreferredKeyTip;
					if (string.IsNullOrEmpty(preferredKeyTip))
						preferredKeyTip = ApplicationMenu2010Item.GetElementKeyTip(this._element);

					return preferredKeyTip;					
				}
			}

			Point IKeyTip.Location
			{
				get { return this.Location; }
			}

			char IKeyTip.Mnemonic
			{
				get
				{
					// Computed from the caption on each read, so changes to the element's header
					// or content show up without rebuilding the provider.
					return Utilities.GetFirstMnemonicChar(((IKeyTip)this).Caption);
				}
			}

			UIElement IKeyTip.AdornedElement
			{
				get { return this._element; }
			}

			char IKeyTip.DefaultPrefix
			{
				get { return default(char); }
			}

			bool IKeyTip.CanAutoGenerateKeyTip
			{
				get { return true; }
			}

			/// <summary>
			/// Two providers built for the same element count as equal even if their alignment,
			/// location or delegates differ.
			/// </summary>
			bool IKeyTip.Equals(IKeyTip provider)
			{
				return provider is ElementKeyTip && ((ElementKeyTip)provider)._element == this._element;
			}

			IKeyTipContainer IKeyTip.GetContainer()
			{
				// Returns a container only when child tips can be produced, which links this
				// method to GetKeyTipProvidersAction.
				return this.GetKeyTipProvidersAction == null ? null : this;
			}


			#endregion //IKeyTip Members

			#region IKeyTipContainer Members

			void IKeyTipContainer.Deactivate()
			{
				if (this.DeactivateAction != null)
					this.DeactivateAction(this);
			}

			IKeyTip[] IKeyTipContainer.GetKeyTips()
			{
				// Both a missing delegate and a delegate that returns null end up as an empty
				// array, so callers never receive null.
				IKeyTip[] providers = null;

				if (this.GetKeyTipProvidersAction != null)
					providers = this.GetKeyTipProvidersAction(this);

				return providers ?? new IKeyTip[0];
			}

			bool IKeyTipContainer.ReuseParentKeyTips
			{
				get { return false; }
			} 
			#endregion //IKeyTipContainer Members	
    
		}

		#endregion // ElementKeyTip Class

		#region Public Methods
		#region GetKeyTips

		/// <summary>
		/// Returns an array of <see cref="IKeyTip"/> providers.
		/// </summary>
		/// <param name="d">The <see cref="DependencyObject"/> for which a provider was requested.</param>
		/// <returns>An array of <see cref="IKeyTip"/> implementations.</returns>
		protected internal virtual IKeyTip[] GetKeyTips(DependencyObject d)
		{
			// Collects the default providers for d using this instance's KeyTip; the result is
			// empty when d is not a FrameworkElement, or is of an unhandled type and not
			// focusable.
			var providers = new List<IKeyTip>();
			AddDefaultKeyTips(providers, d, this.KeyTip);
			return providers.ToArray();
		}

		#endregion //GetKeyTips	
    
		#endregion //Public Methods

		#region Internal Methods

		/// <summary>
		/// A null source yields an empty array instead of starting the visual tree walk.
		/// </summary>
		internal static IKeyTip[] GetDescendantKeyTips(DependencyObject source)
		{
			var providers = new List<IKeyTip>();

			if (source != null)
				AddDescendantKeyTips(source, providers);

			return providers.ToArray();
		}

		/// <summary>
		/// Passing a null list puts AddDescendantKeyTips into probe mode: it stops at the first
		/// descendant with an attached provider and calls no GetKeyTips.
		/// </summary>
		internal static bool HasDescendantKeyTips(DependencyObject source)
		{
			return source != null && AddDescendantKeyTips(source, null);
		} 

		#endregion //Internal Methods

		#region Private Methods

		#region Add

		#region XamComboEditor
		private static void Add(List<IKeyTip> providers, XamComboEditor cbo, string preferredKeyTip)
		{
			// An editable combo is a focus target, and activation succeeds only if keyboard focus
			// actually landed inside it.
			if (cbo.IsEditable)
			{
				providers.Add(Create(cbo, t =>
				{
					t.Element.Focus();
					return t.Element.IsKeyboardFocusWithin;
				}, KeyTipActivationBehavior.DismissKeyTips, preferredKeyTip));
				return;
			}
			// A non-editable combo opens its drop-down and then takes focus, always reporting
			// success.
			var provider = Create(cbo, t =>
				{
					t.Element.SetCurrentValue(Infragistics.Windows.Editors.XamComboEditor.IsDropDownOpenProperty, KnownBoxes.TrueBox);
					t.Element.Focus();
					return true;
				}, KeyTipActivationBehavior.DismissKeyTips, preferredKeyTip);

			providers.Add(provider);
		} 
		#endregion //XamComboEditor

		#region XamMaskedEditor
		private static void Add(List<IKeyTip> providers, XamMaskedEditor ed, string preferredKeyTip)
		{
			// Starts from the centered default provider, then adds either container behavior or
			// plain focus behavior.
			var provider = Create(ed, preferredKeyTip);             

			var ieb = ed as XamDateTimeEditor;
			// The editor becomes a container only when spin buttons are visible or a date-time
			// editor allows a drop-down; otherwise it is a leaf focus target.
			if (ed.SpinButtonVisibilityResolved == System.Windows.Visibility.Visible ||
				(ieb != null && ieb.AllowDropDown))
			{
				provider.ActivateAction = t =>
				{
					t.Element.Focus();
					return t.Element.IsKeyboardFocusWithin;
				};
				provider.GetKeyTipProvidersAction = t =>
				{
					// Forces layout before searching the template, so the buttons exist and have
					// real ActualWidth and ActualHeight values for placing their tips.
					t.Element.UpdateLayout();

					ButtonBase
						spinUp = null,
						spinDown = null,
						dropDown = null;

					#region Find our special buttons

					// Each matching button is stored in a captured local, matched by its command
					// or, for the drop-down, by part name; the callback returns false, so the
					// result comes only from these assignments.
					Utilities.GetTemplateChild<ButtonBase>(t.Element, delegate(ButtonBase e)
					{
						ICommand cmd = e.Command;

						if (cmd == MaskedEditorCommands.SpinUp)
							spinUp = e;
						else
						if (cmd == MaskedEditorCommands.SpinDown)
							spinDown = e;
						else
						if (cmd == MaskedEditorCommands.ToggleDropDown ||
							e.Name == "PART_DropDownButton")
							dropDown = e;

						return false;
					});
					#endregion //Find our special buttons
				
					var list = new List<IKeyTip>();
					// Numbers count only the buttons actually found. With all three buttons the
					// tips are "1", "2" and "3"; with only a drop-down button it gets "1".
					int preferredKeyTipCount = 0;
					if (spinUp != null)
					{
						// The tip sits at the bottom center of the spin-up button; for a 16 by 10
						// button the location is (8, 10). KeepCurrentKeyTips means activating it
						// does not dismiss the current tips.
						var tip = new ElementKeyTip(spinUp)
							{
								PreferredKeyTip = (++preferredKeyTipCount).ToString(),
								Alignment = KeyTipAlignment.BottomCenter,
								Location = new Point(spinUp.ActualWidth / 2, spinUp.ActualHeight),
								ActivationBehavior = KeyTipActivationBehavior.KeepCurrentKeyTips,
								ActivateAction = k => ed.ExecuteCommand(MaskedEditorCommands.SpinUp)
							};

						list.Add(tip);
					}

					if (spinDown != null)
					{
						var tip = new ElementKeyTip(spinDown)
							{
								PreferredKeyTip = (++preferredKeyTipCount).ToString(),
								Alignment = KeyTipAlignment.TopCenter,
								Location = new Point(spinDown.ActualWidth / 2, 0),
								ActivationBehavior = KeyTipActivationBehavior.KeepCurrentKeyTips,
								ActivateAction = k => ed.ExecuteCommand(MaskedEditorCommands.SpinDown)
							};

						list.Add(tip);
					}

					if (dropDown != null)
					{
						// The drop-down tip dismisses the key tips, unlike the two spin tips.
						var tip = new ElementKeyTip(dropDown)
							{
								PreferredKeyTip = (++preferredKeyTipCount).ToString(),
								Alignment = KeyTipAlignment.MiddleCenter,
								Location = CalculateDefaultLocation(dropDown, KeyTipAlignment.MiddleCenter),
								ActivationBehavior = KeyTipActivationBehavior.DismissKeyTips,
								ActivateAction = k => ed.ExecuteCommand(MaskedEditorCommands.ToggleDropDown)
							};

						list.Add(tip);
					}

					return list.ToArray();
				};
			}
			else
			{
				// Without spin or drop-down buttons, the editor just takes focus, and success
				// depends on keyboard focus ending up inside it.
				provider.ActivateAction = t =>
				{
					t.Element.Focus();
					return t.Element.IsKeyboardFocusWithin;
				};
				provider.ActivationBehavior = KeyTipActivationBehavior.DismissKeyTips;
			}

			providers.Add(provider);
		} 
		#endregion //XamMaskedEditor

		#region Expander
		private static void Add(List<IKeyTip> providers, Expander ex, string preferredKeyTip)
		{
			var provider = Create(ex, preferredKeyTip);

			// Child tips are whatever the expanded content holds in the visual tree when the
			// container is opened.
			provider.GetKeyTipProvidersAction = t => GetDescendantKeyTips(t.Element);
			provider.ActivateAction = t =>
			{
				t.Element.SetCurrentValue(Expander.IsExpandedProperty, KnownBoxes.TrueBox);
				t.Element.Focus();
				// Layout is updated after expanding so that the newly shown content is in the
				// visual tree before GetKeyTipProvidersAction walks it.
				t.Element.UpdateLayout();

				return true;
			};

			providers.Add(provider);
		}
		#endregion //Expander

		#region TabItem
		private static void Add(List<IKeyTip> providers, TabItem tab, string preferredKeyTip)
		{
			var provider = Create(tab, preferredKeyTip);
			// The tip is placed on the tab's edge that faces away from the strip side; for
			// example, an 80 by 24 tab in a top strip gets TopCenter at (40, 24).
			switch (tab.TabStripPlacement)
			{
				case Dock.Top:
					provider.Alignment = KeyTipAlignment.TopCenter;
					provider.Location = new Point(tab.ActualWidth / 2d, tab.ActualHeight);
					break;
				case Dock.Bottom:
					provider.Alignment = KeyTipAlignment.BottomCenter;
					provider.Location = new Point(tab.ActualWidth / 2d, 0);
					break;
				case Dock.Left:
					provider.Alignment = KeyTipAlignment.MiddleLeft;
					provider.Location = new Point(tab.ActualWidth, tab.ActualHeight / 2d);
					break;
				case Dock.Right:
					provider.Alignment = KeyTipAlignment.MiddleRight;
					provider.Location = new Point(0, tab.ActualHeight / 2d);
					break;
			}

			provider.GetKeyTipProvidersAction = t =>
			{
				// Child tips come from the owning tab control's visible selected-content
				// presenter, not from the tab itself; the visibility test picks whichever of the
				// two named presenters is currently shown.
				var cp = Utilities.GetTemplateChild<ContentPresenter>(ItemsControl.ItemsControlFromItemContainer(t.Element),
					e => e.IsVisible && (e.Name == "PART_SelectedContentHost" || e.Name == "PART_SelectedContentHostMinimized"));

				return GetDescendantKeyTips(cp);
			};
			provider.ActivateAction = t =>
			{
				t.Element.SetCurrentValue(TabItem.IsSelectedProperty, KnownBoxes.TrueBox);
				t.Element.Focus();

				// Layout is updated after selecting so the newly selected content is realized
				// before the child tips are collected from the presenter.
				t.Element.UpdateLayout();

				return true;
			};

			providers.Add(provider);
		}
		#endregion //TabItem

		#region ItemsControl
		private static void Add(List<IKeyTip> providers, ItemsControl ic, string preferredKeyTip)
		{
			// With a key tip, whether passed in or attached, the whole control becomes one
			// container tip; without one, its item tips are added directly to the caller's list.
			if (string.IsNullOrEmpty(preferredKeyTip))
				preferredKeyTip = ApplicationMenu2010Item.GetElementKeyTip(ic);

			if (!string.IsNullOrEmpty(preferredKeyTip))
			{
				// BottomRight alignment at (4, 8) places the tip near the control's upper-left
				// corner.
				var provider = new ElementKeyTip(ic)
				{
					Location = new Point(4, 8),
					PreferredKeyTip = preferredKeyTip,
					Alignment = KeyTipAlignment.BottomRight,
					GetKeyTipProvidersAction = GetItemKeyTips
				};

				providers.Add(provider);
				return;
			}

			AddItems(providers, ic);
		}

		private static void AddItems(List<IKeyTip> providers, ItemsControl ic)
		{
			var ig = ic.ItemContainerGenerator;
			// ContainerFromIndex returns null for items that have no generated container, and
			// those items are skipped; a provider attached to a container takes priority over the
			// default tips.
			for (int i = 0, count = ic.Items.Count; i < count; i++)
			{
				var fe = ig.ContainerFromIndex(i) as FrameworkElement;

				if (fe != null)
				{
					var elementProvider = ApplicationMenu2010Item.GetKeyTipProvider(fe);

					if (null != elementProvider)
						providers.AddRange(elementProvider.GetKeyTips(fe));
					else
						AddDefaultKeyTips(providers, fe, null);
				}
			}
		}
		#endregion //ItemsControl
      
		#region Slider
		private static void Add(List<IKeyTip> providers, Slider slider, string preferredKeyTip)
		{
			var provider = Create(slider, preferredKeyTip);

			provider.GetKeyTipProvidersAction = t =>
			{
				// Falls back to a descendant scan when the template has no part named PART_Track.
				var track = Utilities.GetTemplateChild<Track>(t.Element, e => e.Name == "PART_Track");

				if (track == null)
					return GetDescendantKeyTips(t.Element);

				var list = new List<IKeyTip>();
				bool isHorz = track.Orientation == Orientation.Horizontal;
				// Fixed tips "1" and "2" are used; a horizontal track puts decrease at the left
				// and increase at the right, and a vertical one uses top and bottom. Both keep the
				// current tips, so the thumb can be stepped repeatedly.
				Add(list, track.DecreaseRepeatButton, "1", KeyTipActivationBehavior.KeepCurrentKeyTips, isHorz ? KeyTipAlignment.MiddleLeft : KeyTipAlignment.TopCenter);
				Add(list, track.IncreaseRepeatButton, "2", KeyTipActivationBehavior.KeepCurrentKeyTips, isHorz ? KeyTipAlignment.MiddleRight : KeyTipAlignment.BottomCenter);

				return list.ToArray();
			};

			providers.Add(provider);
		}
		#endregion //Slider

		#region ButtonBase
		private static void Add(List<IKeyTip> providers, ButtonBase btn, string preferredKeyTip)
		{
			Add(providers, btn, preferredKeyTip, KeyTipActivationBehavior.DismissKeyTips, KeyTipAlignment.MiddleCenter);
		}

		/// <summary>
		/// Buttons activate through InvokeClick, and the tip's location is derived from the chosen
		/// alignment.
		/// </summary>
		private static void Add(List<IKeyTip> providers, ButtonBase btn, string preferredKeyTip, KeyTipActivationBehavior activationBehavior, KeyTipAlignment alignment)
		{
			var provider = Create(btn, preferredKeyTip);

			provider.ActivateAction = InvokeClick;
			provider.ActivationBehavior = activationBehavior;
			provider.Alignment = alignment;
			provider.Location = CalculateDefaultLocation(btn, alignment);

			providers.Add(provider);
		}

		#endregion //ButtonBase
		#region ListBoxItem
		private static void Add(List<IKeyTip> providers, ListBoxItem mi, string preferredKeyTip)
		{
			var provider = Create(mi, preferredKeyTip);

			provider.ActivateAction = t =>
			{
				var lb = ItemsControl.ItemsControlFromItemContainer(t.Element) as ListBox;
				// A single-selection list box gets its SelectedItem set through the selector; an
				// item with no owning ListBox, or in another selection mode, is marked selected
				// directly.
				if (lb == null || lb.SelectionMode != SelectionMode.Single)
					t.Element.SetCurrentValue(ListBoxItem.IsSelectedProperty, KnownBoxes.TrueBox);
				else
					lb.SetCurrentValue(Selector.SelectedItemProperty, lb.ItemContainerGenerator.ItemFromContainer(t.Element));

				// the above may not focus the element so focus it directly - TFS24282
				t.Element.Focus();
				return true;
			};

			providers.Add(provider);
		}
		#endregion //ListBoxItem

		#region MenuItem
		private static void Add(List<IKeyTip> providers, MenuItem mi, string preferredKeyTip)
		{
			var provider = Create(mi, preferredKeyTip);

			// Header roles act as containers over their submenu items, opening the submenu on
			// activation and closing it on deactivation. Other roles are clicked, and
			// StaysOpenOnClick keeps the current tips shown.
			switch (mi.Role)
			{
				case MenuItemRole.TopLevelHeader:
				case MenuItemRole.SubmenuHeader:
					// GetItemKeyTips sees only containers that have already been generated, which
					// is why ActivateAction opens the submenu before the child tips are collected.
					provider.GetKeyTipProvidersAction = GetItemKeyTips;
					provider.ActivateAction = t =>
					{
						t.Element.SetCurrentValue(MenuItem.IsSubmenuOpenProperty, KnownBoxes.TrueBox);
						return true;
					};
					provider.DeactivateAction = t =>
					{
						t.Element.SetCurrentValue(MenuItem.IsSubmenuOpenProperty, KnownBoxes.FalseBox);
					};
					break;
				case MenuItemRole.SubmenuItem:
				default:
					provider.ActivateAction = InvokeClick;
					provider.ActivationBehavior = mi.StaysOpenOnClick ? KeyTipActivationBehavior.KeepCurrentKeyTips : KeyTipActivationBehavior.DismissKeyTips;
					break;
			}

			providers.Add(provider);
		}
		#endregion //MenuItem

		#region ComboBox
		private static void Add(List<IKeyTip> providers, ComboBox cbo, string preferredKeyTip)
		{
			if (cbo.IsEditable)
			{
				providers.Add(Create(cbo, t =>
				{
					t.Element.Focus();
					return t.Element.IsKeyboardFocusWithin;
				}, KeyTipActivationBehavior.DismissKeyTips, preferredKeyTip));
				return;
			}

			var provider = Create(cbo, t =>
			{
				t.Element.SetCurrentValue(ComboBox.IsDropDownOpenProperty, KnownBoxes.TrueBox);
				t.Element.Focus();
				return true;
			}, KeyTipActivationBehavior.DismissKeyTips, preferredKeyTip);

			providers.Add(provider);
		}
		#endregion //ComboBox

		#region General

		private static void Add(List<IKeyTip> providers, FrameworkElement fe, string preferredKeyTip)
		{
			// Fallback for focusable elements with no special handling: activation focuses the
			// element and succeeds only if focus lands inside it.
			providers.Add(Create(fe, t =>
			{
				t.Element.Focus();
				return t.Element.IsKeyboardFocusWithin;
			}, KeyTipActivationBehavior.DismissKeyTips, preferredKeyTip));
		} 
		#endregion //General

		#endregion //Add	
   
		#region AddDefaultKeyTips
		// Provides consistent key tip providers for core elements such as buttons.

		private static void AddDefaultKeyTips( List<IKeyTip> providers, System.Windows.DependencyObject d, string preferredKeyTip )
		{
			// The first matching test wins, so a more specific type must stay ahead of a broader
			// one. ComboBox is an ItemsControl, yet only TabControl, ListBox and Menu reach the
			// ItemsControl overload; a non-FrameworkElement leaves fe null, and nothing is added.
			FrameworkElement fe = d as FrameworkElement;

			if ( fe is XamComboEditor )
				Add( providers, fe as XamComboEditor, preferredKeyTip );
			else if ( fe is MenuItem )
				Add( providers, fe as MenuItem, preferredKeyTip );
			else if ( fe is XamMaskedEditor )
				Add( providers, fe as XamMaskedEditor, preferredKeyTip );
			else if ( fe is ComboBox )
				Add( providers, fe as ComboBox, preferredKeyTip );
			else if ( fe is ButtonBase )
				Add( providers, fe as ButtonBase, preferredKeyTip );
			else if ( fe is Slider )
				Add( providers, fe as Slider, preferredKeyTip );
			else if ( fe is TabItem)
				Add( providers, (TabItem)fe, preferredKeyTip );
			else if (fe is ListBoxItem)
				Add(providers, (ListBoxItem)fe, preferredKeyTip);
			else if (fe is TabControl ||
				fe is ListBox ||
				fe is Menu)
				Add( providers, fe as ItemsControl, preferredKeyTip );
			else if (fe is Expander)
				Add(providers, (Expander)fe, preferredKeyTip);
			else if ( fe is GroupBox || fe is Panel || fe is Border )
			{
				// Layout containers collect their child tips from the visual tree only when
				// activated.
				var provider = Create(fe, preferredKeyTip);
				provider.GetKeyTipProvidersAction = t => GetDescendantKeyTips(t.Element);

				// move the default key tip aligned towards the upper left
				provider.Alignment = KeyTipAlignment.BottomRight;
				provider.Location = new Point(4,8);
				providers.Add(provider);
			}
			else if ( fe != null && fe.Focusable )
			{
				Add(providers, fe, preferredKeyTip);
			}
		}


		#endregion //AddDefaultKeyTips

		#region AddDescendantKeyTips
		/// <summary>
		/// In collection mode (non-null list) this always returns false; in probe mode it returns
		/// true as soon as any descendant has an attached provider. The walk does not descend into
		/// a child that has its own provider, since that provider's GetKeyTips covers that subtree.
		/// </summary>
		private static bool AddDescendantKeyTips(DependencyObject source, List<IKeyTip> providers)
		{
			if ( !Utilities.IsUIElementOrUIElement3D( source ) )
				return false;

			// go through each visual element
			for (int i = 0, count = VisualTreeHelper.GetChildrenCount(source); i < count; i++)
			{
				var child = VisualTreeHelper.GetChild(source, i);

				if (child == null)
					continue;

				var elementProvider = ApplicationMenu2010Item.GetKeyTipProvider(child);

				if (elementProvider != null)
				{
					if (null == providers)
						return true;

					providers.AddRange(elementProvider.GetKeyTips(child));

				}
				else if (AddDescendantKeyTips(child, providers))
				{
					if (null == providers)
						return true;
				}
			}

			return false;
		} 
		#endregion //AddDescendantKeyTips
      
		#region CalculateDefaultLocation
		/// <summary>
		/// Left or right alignments take x from the element's edge, top or bottom alignments take y
		/// from its edge, and every other case uses the center. Example: a 60 by 20 element gives
		/// (60, 20) for BottomRight, (0, 10) for MiddleLeft and (30, 10) for MiddleCenter.
		/// </summary>
		private static Point CalculateDefaultLocation(FrameworkElement fe, KeyTipAlignment alignment)
		{
			double x, y;

			switch (alignment)
			{
				case KeyTipAlignment.TopLeft:
				case KeyTipAlignment.MiddleLeft:
				case KeyTipAlignment.BottomLeft:
					x = 0;
					break;
				case KeyTipAlignment.TopRight:
				case KeyTipAlignment.MiddleRight:
				case KeyTipAlignment.BottomRight:
					x = fe.ActualWidth;
					break;
				default:
					x = fe.ActualWidth / 2;
					break;
			}

			switch (alignment)
			{
				case KeyTipAlignment.TopLeft:
				case KeyTipAlignment.TopCenter:
				case KeyTipAlignment.TopRight:
					y = 0;
					break;
				case KeyTipAlignment.BottomLeft:
				case KeyTipAlignment.BottomCenter:
				case KeyTipAlignment.BottomRight:
					y = fe.ActualHeight;
					break;
				default:
					y = fe.ActualHeight / 2;
					break;
			}

			return new Point(x, y);
		}
		#endregion //CalculateDefaultLocation
		#region Create
		private static ElementKeyTip Create(FrameworkElement element, Func<ElementKeyTip, bool> action, KeyTipActivationBehavior activationBehavior, string preferredKeyTip)
		{
			// Starts from the centered default and then sets the activation delegate and behavior.
			var provider = Create(element, preferredKeyTip);
			provider.ActivateAction = action;
			provider.ActivationBehavior = activationBehavior;
			return provider;
		}
		private static ElementKeyTip Create(FrameworkElement element, string preferredKeyTip)
		{
			// Uses the current ActualWidth and ActualHeight, so an element not yet laid out gets
			// location (0, 0).
			var provider = new ElementKeyTip(element)
			{
				PreferredKeyTip = preferredKeyTip,
				Alignment = KeyTipAlignment.MiddleCenter,
				Location = CalculateDefaultLocation(element, KeyTipAlignment.MiddleCenter)
			};

			return provider;
		}
		#endregion // Create
		#region FocusElement

		private static bool FocusElement(ElementKeyTip k)
		{
			k.Element.Focus();
			return k.Element.IsKeyboardFocusWithin;
		}

		#endregion //FocusElement

		#region GetItemKeyTips
		private static IKeyTip[] GetItemKeyTips(ElementKeyTip k)
		{
			// Used for ItemsControl container tips and for menu headers, whose elements are
			// ItemsControls.
			var items = k.Element as ItemsControl;
			var providers = new List<IKeyTip>();
			AddItems(providers, items);

			return providers.ToArray();
		}
		#endregion //GetItemKeyTips

		#region InvokeClick
		private static bool InvokeClick(ElementKeyTip k)
		{
			// Focus is attempted first and its result is ignored, so a click still proceeds when
			// focus fails.
			FocusElement( k );

			var buttonBase = k.Element as ButtonBase;

			// Invoke the button's automation click method so that the click is raised the
			// same way it is when the button is invoked through UI automation.
			if ( null != _buttonOnClickMethod && k.Element is ButtonBase )
			{
				buttonBase = (ButtonBase)k.Element;
				_buttonOnClickMethod.Invoke( buttonBase, null );
				return true;
			}
			else
			{
				// Fallback order: the Invoke pattern first, then Toggle. A disabled element yields
				// false, as does an element with no peer or neither pattern.
				var peer = UIElementAutomationPeer.CreatePeerForElement(k.Element);

				if (peer != null)
				{
					IInvokeProvider invokeProvider = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
					if (invokeProvider != null)
					{
						try
						{
							invokeProvider.Invoke();
							return true;
						}
						catch (ElementNotEnabledException)
						{
							return false;
						}
					}

					IToggleProvider toggleProvider = peer.GetPattern(PatternInterface.Toggle) as IToggleProvider;
					if (toggleProvider != null)
					{
						try
						{
							toggleProvider.Toggle();
							return true;
						}
						catch (ElementNotEnabledException)
						{
							return false;
						}
						
					}
				}
			}


			return false;
		}
		#endregion //InvokeClick
    
		#endregion //Private Methods

	}
}

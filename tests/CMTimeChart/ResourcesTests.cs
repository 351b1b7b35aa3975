using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using global::CMTimeChart.Properties;
using Xunit;

namespace Tests.CMTimeChart
{
    /// <summary>
    /// CMTimeChart's texts (Properties/Resources.resx) as the menus, dialogs and messages show them.
    /// </summary>
    public class ResourcesTests
    {
        [Fact]
        public void EveryText_IsThere()
        {
            PropertyInfo[] texts = typeof(Resources).GetProperties(BindingFlags.Public | BindingFlags.Static)
                                                    .Where(x => x.PropertyType == typeof(string)).ToArray();

            Assert.True(texts.Length >= 380);
            foreach (PropertyInfo text in texts)
            {
                Assert.False(string.IsNullOrWhiteSpace((string)text.GetValue(null)), text.Name);
            }
        }

        [Fact]
        public void AxisNames_TakeTheAxisNumber()
        {
            // LoggingDevice.Description: axes 1-64 and virtual axes 101-132
            Assert.Equal("Axis 3", string.Format(Resources.TC1000_00_01700, 3));
            Assert.Equal("Virtual axis 2", string.Format(Resources.TC1000_00_01690, 2));
        }

        [Fact]
        public void RangeMessages_TakeTheirLimits()
        {
            string message = string.Format(Resources.TC0100_00_02770, (UInt16)1, (UInt16)192);

            Assert.Contains("1", message);
            Assert.Contains("192", message);
            Assert.Contains("{0}", Resources.TC0100_00_02930);
            Assert.Contains("{1}", Resources.TC0100_00_02930);
        }

        [Fact]
        public void FileFilters_AreOpenFileDialogFilters()
        {
            // pairs of "description|pattern"; the save dialog selects the second (*.cmt)
            string[] project = Resources.TC0100_00_02260.Split('|');
            string[] log = Resources.TC0100_00_03250.Split('|');

            Assert.Equal(0, project.Length % 2);
            Assert.Equal("*.cmt", project[3]);
            Assert.Equal("*.log", log[1]);
        }
    }
}

using System;
using System.IO;
using EcResources;
using EcResources.Language;
using EcResources.Logger;
using Xunit;

namespace Tests.EcResources
{
    /// <summary>
    /// Emergency error codes, language texts, OEM strings and the logger.
    /// </summary>
    public class ManagerTests : IDisposable
    {
        public ManagerTests()
        {
            EcLanguageManager.StartDirectory = Path.Combine(Path.GetTempPath(), "ecapp" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(EcEecManager.EmergencyErrorPath);
            Directory.CreateDirectory(EcLanguageManager.LanguagePath);
        }

        public void Dispose()
        {
            Directory.Delete(EcEecManager.EmergencyErrorPath, true);
            Directory.Delete(EcLanguageManager.LanguagePath, true);
        }

        [Fact]
        public void EmergencyErrorIsLookedUpByCodeAndDeviceAndFormatted()
        {
            File.WriteAllText(Path.Combine(EcEecManager.EmergencyErrorPath, "eec.xml"),
                "<errors>" +
                "<error code='8130' vendorId='1638' text='Slave {0}: heartbeat {1:X4} data {3:X2}' />" +
                "<error code='FF01' text='{0}: vendor' vendorId='99' />" +
                "<error code='FF01' langid='700' />" +
                "</errors>");
            File.WriteAllText(Path.Combine(EcLanguageManager.LanguagePath, "texts.xml"), "<texts><text id='700' text='{0}: overload' /></texts>");
            Assert.True(EcLanguageManager.Instance.Load());
            Assert.True(EcEecManager.Instance.Load());

            var error = new EcEecManager.EmergencyError { n_ErrorCode = 0x8130, n_VendorId = 1638, n_StationAddress = 1001, n_Data = new byte[] { 0x7F } };
            Assert.Equal("Slave 1001: heartbeat 8130 data 7F", EcEecManager.Instance.GetErrorMessage(error));

            error.n_VendorId = 1;
            Assert.Null(EcEecManager.Instance.GetErrorMessage(error));

            // another vendor's entry is passed over for the language text
            var other = new EcEecManager.EmergencyError { n_ErrorCode = 0xFF01, n_VendorId = 1, n_StationAddress = 5 };
            Assert.Equal("5: overload", EcEecManager.Instance.GetErrorMessage(other));
        }

        [Fact]
        public void AnInvalidErrorCodeFileFailsTheLoadAndIsLogged()
        {
            var logged = new RecordingLogger();
            LogManager.GlobalLogger = logged;
            File.WriteAllText(Path.Combine(EcEecManager.EmergencyErrorPath, "bad.xml"), "<errors><error code='XYZ' /></errors>");

            Assert.False(EcEecManager.Instance.Load());

            Assert.Equal(LogLevel.EError, logged.Last.LogLevel);
            Assert.Equal(LogMsg.EErrLangManInvalidLanguages, logged.Last.Msg);
            LogManager.GlobalLogger = null;
        }

        [Fact]
        public void OemVariablesAreReplacedFromTheEmbeddedData()
        {
            Assert.Equal("Control Motion Integrator", EcOemDataManager.Instance["ApplicationTitle"]);
            Assert.Equal("About Control Motion Integrator @Unknown", EcOemDataManager.Instance.ReplaceVariables("About @ApplicationTitle @Unknown"));
            Assert.Equal("no variable", EcOemDataManager.Instance.ReplaceVariables("no variable"));
        }

        [Fact]
        public void TheConsoleLoggerWritesOnlyEntriesFromItsLevelUp()
        {
            var logger = new ConsoleLogger();
            var written = new StringWriter();
            TextWriter error = Console.Error;
            Console.SetError(written);
            try
            {
                logger.SetLogLevel(LogLevel.EError);
                logger.LogMsg(new LogEntry(LogLevel.EInfo, LogMsg.EErrLangManInvalidLanguages));
                Assert.Equal(string.Empty, written.ToString());

                logger.LogException(new InvalidDataException("broken"), LogMsg.EErrLangManInvalidLanguages);
                Assert.Contains("EErrLangManInvalidLanguages: broken", written.ToString());
            }
            finally
            {
                Console.SetError(error);
            }
        }

        private class RecordingLogger : AbstractLogger
        {
            public LogEntry Last;

            public override void LogMsg(LogEntry logEntry)
            {
                Last = logEntry;
            }
        }
    }
}

/*
 * Unit tests for the Error value. They check how it maps codes and exceptions and how the |
 * operator keeps the first failure. They also check how ResolvedErrorMessage is built from the
 * localized error file and how ThrowIfError turns a failure into a VeriStandException.
 */
using System;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace NationalInstruments.VeriStand.Tests
{
    public class ErrorTests
    {
        /// <summary>
        /// The fallback text expected when no error file exists for the current culture.
        /// </summary>
        private const string NotAvailable = "Additional error information is not available";

        [Fact]
        public void ErrorValuesKeepCodeMessageAndFirstFailure()
        {
            var error = new Error(ErrorCode.NotDeployed, "detail");
            Assert.True(error.IsError);
            Assert.True(error.IsDefinedErrorCode);
            Assert.Equal(ErrorCode.NotDeployed, error.ErrorCode);
            Assert.Equal(unchecked((uint)-307654), error.Code);
            Assert.Equal("detail", error.Message);
            Assert.Equal("NotDeployed", error.ToString());

            // An implicit conversion from a raw uint keeps the number but reports UnexpectedError,
            // because the code is not a defined ErrorCode.
            Error raw = 12345u;
            Assert.False(raw.IsDefinedErrorCode);
            Assert.Equal(ErrorCode.UnexpectedError, raw.ErrorCode);
            Assert.Equal(12345u, (uint)raw);
            Assert.Equal(string.Empty, raw.Message);

            Error success = ErrorCode.Success;
            Assert.False(success.IsError);
            Assert.False(Error.NoError);
            // The | operator returns the left operand by reference if it is an error and otherwise
            // the right one, so a chain keeps its first failure. Error.NoError converts to false.
            Assert.Same(error, success | error | raw);
            Assert.Same(raw, raw | error);
            Assert.Same(success, Error.NoError | success);
        }

        [Fact]
        public void ErrorFromExceptionMapsItsCode()
        {
            // Connection failures from WCF map to FailedServerConnection; any other exception
            // becomes UnexpectedError and keeps its message.
            Assert.Equal(ErrorCode.FailedServerConnection, new Error(new CommunicationException("down")).ErrorCode);
            Assert.Equal(ErrorCode.FailedServerConnection, new Error(new EndpointNotFoundException("gone")).ErrorCode);
            var other = new Error(new InvalidOperationException("boom"));
            Assert.Equal(ErrorCode.UnexpectedError, other.ErrorCode);
            Assert.Equal("boom", other.Message);

            // A VeriStandException keeps its code and its stored resolved text instead of having
            // that text resolved again.
            var fromTyped = new Error(new VeriStandException(new Error(ErrorCode.Timeout, "x", "stored text")));
            Assert.Equal(ErrorCode.Timeout, fromTyped.ErrorCode);
            Assert.Equal("stored text", fromTyped.ResolvedErrorMessage);
        }

        [Fact]
        public void ResolvedErrorMessageReadsTheErrorFile()
        {
            Assert.Equal("The system definition is not deployed." + Environment.NewLine + " Details: detail",
                new Error(ErrorCode.NotDeployed, "detail").ResolvedErrorMessage);
        }

        [Fact]
        public void ResolvedErrorMessageBranches()
        {
            // Without a message, only the resolved line and a newline remain. An undefined code
            // with a message gives only the details part, and a third constructor argument is
            // returned as it is.
            Assert.Equal("The operation timed out." + Environment.NewLine, new Error(ErrorCode.Timeout).ResolvedErrorMessage);
            Assert.Equal(" Details: detail", new Error(1u, "detail").ResolvedErrorMessage);
            Assert.Equal("kept", new Error(ErrorCode.Timeout, "detail", "kept").ResolvedErrorMessage);

            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Under a culture with no error file the text falls back to NotAvailable. The
                // finally block restores the thread culture so later tests are unaffected.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                Assert.Equal(NotAvailable + Environment.NewLine, new Error(ErrorCode.Timeout).ResolvedErrorMessage);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void ResolvedErrorMessageFollowsTheDeveloperConfiguration()
        {
            // The default domain fixes its BasePath before the variable is set.
            Assert.Equal(Directory.GetCurrentDirectory(), Directories.BasePath);
            // Builds a throwaway layout that puts the error file under Shared/Errors/English,
            // beside the Bin folder that vsdev.json names as BaseBinariesPath.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string english = Path.Combine(root, "Shared", "Errors", "English");
            Directory.CreateDirectory(english);
            Directory.CreateDirectory(Path.Combine(root, "Bin"));
            File.WriteAllText(Path.Combine(english, "NI VeriStand-errors.txt"),
                "<?xml version=\"1.0\"?>\n<errors><nierror code=\"-307663\"> Developer text. </nierror></errors>");
            string json = Path.Combine(root, "vsdev.json");
            File.WriteAllText(json, "{\"BaseBinariesPath\": \"" + Path.Combine(root, "Bin") + "\"}");

            // A new domain is needed because BasePath is fixed per domain. The variable is set
            // after the domain is created but before any code runs in it, and the process-wide
            // environment is visible there.
            AppDomain domain = AppDomain.CreateDomain("dev", null, AppDomain.CurrentDomain.SetupInformation);
            Environment.SetEnvironmentVariable("vsdev.json", json);
            try
            {
                domain.DoCallBack(ResolveTimeout);
                // The result crosses back through domain data, and the spaces around the file's
                // text are expected to be trimmed.
                Assert.Equal("Developer text." + Environment.NewLine, domain.GetData("text"));
            }
            finally
            {
                // Clears the variable before unloading the domain and deleting the files, so other
                // tests see the default configuration.
                Environment.SetEnvironmentVariable("vsdev.json", null);
                AppDomain.Unload(domain);
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Runs inside the new domain and is static, so DoCallBack can call it without a test
        /// instance.
        /// </summary>
        private static void ResolveTimeout()
        {
            AppDomain.CurrentDomain.SetData("text", new Error(ErrorCode.Timeout).ResolvedErrorMessage);
        }

        [Fact]
        public void ThrowIfErrorThrowsOnlyForAFailure()
        {
            // The thrown exception carries the code, resolved text and message of the failing
            // Error.
            var thrown = Assert.Throws<VeriStandException>(() => new Error(ErrorCode.NotDeployed, "detail").ThrowIfError());
            Assert.Equal((uint)new Error(ErrorCode.NotDeployed), thrown.Code);
            Assert.Equal(new Error(ErrorCode.NotDeployed, "detail").ResolvedErrorMessage, thrown.ResolvedErrorMessage);
            Assert.Equal("detail", thrown.Message);

            // Success and a null Error both return without throwing. The generic overload passes
            // its value through only when there is no error.
            Error.NoError.ThrowIfError();
            ((Error)null).ThrowIfError();
            Assert.Equal(42, 42.ThrowIfError(Error.NoError));
            Assert.Throws<VeriStandException>(() => 42.ThrowIfError(ErrorCode.Timeout));
        }
    }
}

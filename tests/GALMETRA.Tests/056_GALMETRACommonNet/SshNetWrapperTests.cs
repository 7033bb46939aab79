/*
 * Checks what SshNetWrapper decides before it touches the network. The wrapper is built for a host
 * under the reserved .invalid name and is never connected, so every remote call must end in
 * ConnectionException. CopyFolderToFTPServer must still reject blank paths with ArgumentException
 * first, which shows its path checks run before its connection check.
 */
using System;
using GALMETRA.Common.Net;
using Xunit;

namespace GALMETRA.Tests.Common
{
    /// <summary>
    /// No server is reached: these check what the wrapper decides before any connection.
    /// </summary>
    public class SshNetWrapperTests
    {
        private static SshNetWrapper NewWrapper()
        {
            // A name under the .invalid top-level domain never resolves, so no host can be reached
            // from here; 22 is the usual SSH port.
            return new SshNetWrapper("sftp.invalid", 22, "user", "secret");
        }

        [Fact]
        public void RefusesRemoteWorkWhileNotConnected()
        {
            var wrapper = NewWrapper();

            // The first call also pins the exact message, so a change to its wording breaks this
            // test.
            var closed = Assert.Throws<ConnectionException>(() => wrapper.PathExists("/usr/www/"));
            Assert.Equal("Connection is closed!", closed.Message);
            Assert.Throws<ConnectionException>(() => wrapper.CreateFTPFolder("/usr/www/project"));
            Assert.Throws<ConnectionException>(() => wrapper.UploadFile("a.txt", "/usr/www"));
            Assert.Throws<ConnectionException>(() => wrapper.CopyFolderToFTPServer("C:/data", "/usr/www"));
        }

        [Fact]
        public void CopyFolderChecksBothPathsFirst()
        {
            var wrapper = NewWrapper();

            // A single space already counts as an empty local path, so the check looks at
            // whitespace and not only at null.
            var local = Assert.Throws<ArgumentException>(() => wrapper.CopyFolderToFTPServer(" ", "/usr/www"));
            Assert.Equal("The local path cannot be null", local.Message);
            // A remote path of slashes only is empty once trimmed.
            var remote = Assert.Throws<ArgumentException>(() => wrapper.CopyFolderToFTPServer("C:/data", "//"));
            Assert.Equal("The remote path cannot be null", remote.Message);
        }
    }
}

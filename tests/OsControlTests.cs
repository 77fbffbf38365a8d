using System;
using Xunit;

namespace MibeNix.Tests
{
    public class OsControlTests
    {
        [Fact]
        public void KeepsXpOffWindowsAndSwitchesBetweenXpAndVista()
        {
            Assert.Equal(PlatformID.Unix, Environment.OSVersion.Platform);
            OsControl os = new OsControl();
            Assert.True(os.bOsIsXp);
            Assert.False(os.bOsIsVista);
            Assert.Equal(4424, os.FILE_DOWNLOAD_SAVE_BUTTON);

            os.SetOsControlForVista();
            Assert.False(os.bOsIsXp);
            Assert.True(os.bOsIsVista);
            Assert.Equal(4427, os.FILE_DOWNLOAD_SAVE_BUTTON);

            os.SetOsControlForXp();
            Assert.True(os.bOsIsXp);
            Assert.False(os.bOsIsVista);
            Assert.Equal(4424, os.FILE_DOWNLOAD_SAVE_BUTTON);
        }
    }
}

using System;
using bakumatsu.api;
using Xunit;

public class VersionTests : GameTest
{
	[Fact]
	public void InstalledVersionFromTheDeviceIsComparedWithTheStore()
	{
		Environment.SetEnvironmentVariable("APP_VERSION", "1.2.3");
		Assert.True(GetAppVersionUtils.CheckLatestVersion("1.2.4"));
		Assert.True(GetAppVersionUtils.CheckLatestVersion("1.10.0"));
		Assert.False(GetAppVersionUtils.CheckLatestVersion("1.2.3"));
		Assert.False(GetAppVersionUtils.CheckLatestVersion("1.1.9"));
		Assert.Equal("1.2.3", ServerDefine.APP_VER);
		Assert.False(GetAppVersionUtils.CheckLatestVersion("9.9.9", false));
		Assert.True(GetAppVersionUtils.CheckLatestVersion("9.9.9", true));
		Assert.Throws<FormatException>(() => GetAppVersionUtils.CheckLatestVersion("1.x.0"));
	}
}

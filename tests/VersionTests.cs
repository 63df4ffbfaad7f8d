/*
 * The installed version comes from APP_VERSION and is compared with the store version. The result
 * is true only when the store version is newer, false when the second argument is false, and a
 * non-numeric part throws FormatException.
 */
using System;
using Xunit;

public class VersionTests : GameTest
{
	[Fact]
	public void InstalledVersionFromTheDeviceIsComparedWithTheStore()
	{
		Environment.SetEnvironmentVariable("APP_VERSION", "1.2.3");
		Assert.False(GetAppVersionUtils.CheckLatestVersion("1.2.3"));
		Environment.SetEnvironmentVariable("APP_VERSION", "1.10.0");
		Assert.True(GetAppVersionUtils.CheckLatestVersion("2.0.0"));
		Assert.False(GetAppVersionUtils.CheckLatestVersion("9.9.9", false));
		Assert.Throws<FormatException>(() => GetAppVersionUtils.CheckLatestVersion("1.x.0"));
	}
}

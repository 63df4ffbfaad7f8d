/*
 * Checks Const's static name helpers. findIgnoreName refuses an empty name, and refuses a reserved
 * one only when the whole input matches it. The bundle getters lowercase the sprite name and build
 * a bundle name with a category prefix.
 */
using Xunit;

public class ConstTests : GameTest
{
	[Fact]
	public void ReservedNamesAreRefusedOnlyWhenWhole()
	{
		Assert.True(Const.findIgnoreName(""));
		Assert.True(Const.findIgnoreName("龍馬"));
		Assert.False(Const.findIgnoreName("坂本龍馬"));
	}

	[Fact]
	public void BundleNamesFollowTheSpriteName()
	{
		Assert.Equal("bg_bkmt_bg00001_image_assetsbundle", Const.GetBGBundleName("Bkmt_BG00001"));
		Assert.Equal("still_s01_image_assetbundle", Const.GetStillBundleName("S01"));
		Assert.Equal("chara_bkmt_ryomc00_image_assetsbundle", Const.GetCharaBundleName("Bkmt_ryomC00"));
		// The expression suffix is dropped: Bkmt_hiziF01_smile maps to the bundle of Bkmt_hiziF01.
		Assert.Equal("face_bkmt_hizif01_image_assetsbundle", Const.GetFaceBundleName("Bkmt_hiziF01_smile"));
		Assert.Equal("etc_official_rogo_image_assetsbundle", Const.GetETCBundleName("official_rogo"));
	}

	[Fact]
	public void BundleLookupsWithNoOrSeveralMatches()
	{
		// Bkmt_hiziF01x matches no face entry, so the result is an empty string.
		Assert.Equal("", Const.GetFaceBundleName("Bkmt_hiziF01x"));
		Assert.Equal("", Const.GetETCBundleName("nothing_here"));
		// "Default@2x" holds both "Default" and "Default@2x": the last match in the list is kept.
		Assert.Equal("etc_default@2x_image_assetsbundle", Const.GetETCBundleName("Default@2x"));
		Assert.Equal("etc_icon-60@2x_image_assetsbundle", Const.GetETCBundleName("icon-60@2x"));
	}
}

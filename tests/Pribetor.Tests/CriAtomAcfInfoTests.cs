/*
 * Checks CriAtomAcfInfo.GetCueInfo with its first argument false. It fails on a folder with no
 * .acf file and reads the acf of a folder that has one. Once cached, the acfInfo is kept even when
 * the empty folder is asked about later.
 */
using System;
using System.IO;
using Xunit;

namespace Pribetor.Tests
{
	[Collection("Game")]
	public class CriAtomAcfInfoTests
	{
		[Fact]
		public void GetCueInfoFindsTheAcfOfAFolderAndKeepsItUntilForced()
		{
			string dir = Path.Combine(Path.GetTempPath(), "acf-" + Guid.NewGuid().ToString("N"));
			string empty = Path.Combine(dir, "empty");
			Directory.CreateDirectory(empty);
			File.WriteAllText(Path.Combine(dir, "Sound.acf"), "");
			File.WriteAllText(Path.Combine(dir, "BGM.acb"), "");
			File.WriteAllText(Path.Combine(dir, "readme.txt"), "");
			CriAtomAcfInfo.acfInfo = null;

			Assert.False(CriAtomAcfInfo.GetCueInfo(false, empty));
			Assert.True(CriAtomAcfInfo.GetCueInfo(false, dir));
			Assert.Equal("Sound", CriAtomAcfInfo.acfInfo.name);
			Assert.Equal(Path.Combine(dir, "Sound.acf"), CriAtomAcfInfo.acfInfo.acfFilePath);

			Assert.True(CriAtomAcfInfo.GetCueInfo(false, empty));
			Assert.Equal("Sound", CriAtomAcfInfo.acfInfo.name);
			// Clearing the static acfInfo keeps this temporary folder's result from reaching later
			// tests.
			CriAtomAcfInfo.acfInfo = null;
		}
	}
}

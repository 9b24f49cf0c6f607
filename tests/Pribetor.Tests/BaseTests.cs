/*
 * Checks two install helpers against references built inside the test. The CRC calculator's result
 * is compared with a bit-by-bit CRC-16 computed here, and the unzip tool's output is compared with
 * the entries of a zip written here. Both tests write under TestSetup.DataRoot. They belong to the
 * Game collection, so xUnit never runs them in parallel with other tests of that collection.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Pribetor.Tests
{
	[Collection("Game")]
	public class BaseTests
	{
		// CRC-16/CCITT-FALSE by its definition: poly 0x1021, init 0xFFFF, MSB first, no final XOR.
		static ushort Crc16Definition(byte[] bytes)
		{
			int crc = 0xFFFF;
			foreach (byte b in bytes) {
				for (int bit = 7; bit >= 0; bit--) {
					// Each step compares the register's top bit with the next message bit. When
					// the two differ, the shifted register is XORed with the polynomial, which is
					// the MSB-first long division the definition describes.
					bool top = ((crc >> 15) & 1) != ((b >> bit) & 1);
					crc = ((crc << 1) & 0xFFFF) ^ (top ? 0x1021 : 0);
				}
			}
			return (ushort)crc;
		}

		[Fact]
		public void CrcCalculatorReportsTheCrc16OfAFileOfSeveralChunks()
		{
			StandIn.DestroyAll();
			// The reference is first checked against the standard check value for the ASCII digits
			// 1 to 9, so a mismatch further down points at the calculator rather than at the
			// reference.
			Assert.Equal(0x29B1, Crc16Definition(Encoding.ASCII.GetBytes("123456789")));
			var bytes = new byte[25000];	// chunks of 10000, 10000 and 5000
			new System.Random(7).NextBytes(bytes);
			string path = Path.Combine(TestSetup.DataRoot, "crc.bin");
			Directory.CreateDirectory(TestSetup.DataRoot);
			File.WriteAllBytes(path, bytes);
			ushort? crc = null;

			new GameObject("crc").AddComponent<CRCCalculator>().Calc(path, c => crc = c, p => { });

			// The calculator reports through its callback. StepUntil allows it at most ten frames
			// for the three chunks before the assert fails.
			Assert.True(StandIn.StepUntil(() => crc != null, 10));
			Assert.Equal(Crc16Definition(bytes), crc.Value);
		}

		[Fact]
		public void UnZipToolExtractsAZipIntoItsFolderReplacingFilesLeftThere()
		{
			string zip = Path.Combine(TestSetup.DataRoot, "sound.zip");
			Directory.CreateDirectory(TestSetup.DataRoot);
			File.Delete(zip);
			using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create)) {
				using (var w = new StreamWriter(archive.CreateEntry("bgm.acb").Open())) { w.Write("bgm"); }
				using (var w = new StreamWriter(archive.CreateEntry("se/se.awb").Open())) { w.Write("se"); }
			}
			string dir = Global.unZipTemporary;
			if (Directory.Exists(dir)) { Directory.Delete(dir, true); }	// the install deletes it after each zip

			// The second run starts with the first run's files still in place, one of them
			// overwritten below, and must still produce exactly the zip's contents.
			for (int run = 0; run < 2; run++) {
				var task = UnZipTool.UnZip(zip, dir, null);
				Assert.True(SpinWait.SpinUntil(task.IsCompleted, 10000));
				Assert.Equal("bgm", File.ReadAllText(Path.Combine(dir, "bgm.acb")));
				Assert.Equal("se", File.ReadAllText(Path.Combine(dir, "se", "se.awb")));
				File.WriteAllText(Path.Combine(dir, "bgm.acb"), "left by an interrupted install");
			}
		}
	}
}

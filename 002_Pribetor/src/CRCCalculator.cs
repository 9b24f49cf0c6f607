/*
 * Computes a CRC16 of a file, reading and hashing one 10000-byte chunk per frame in a coroutine,
 * reporting progress after each chunk and passing the final checksum to the callback; a missing
 * file yields 0 immediately, without progress calls.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.Events;

public class CRCCalculator : MonoBehaviour
{

		Crc16 crcCalc = new Crc16();

		public void Calc (string filePath, UnityAction<ushort> callBack, UnityAction<float> progress)
		{
				StartCoroutine (CoCalcCrc16 (filePath, callBack, progress));

		}

		IEnumerator CoCalcCrc16 (string filePath, UnityAction<ushort> callBack, UnityAction<float> progress)
		{
				if (!File.Exists (filePath)) {
						callBack (0);
						yield break;
				} else {
						int counter = 0;
						crcCalc.StartCalcCRC16 ();
						using (Stream stream = File.OpenRead(filePath))
						using (BinaryReader reader = new BinaryReader(stream)) {
								byte[] buff = reader.ReadBytes (10000);
								while (buff.Length > 0) {
										crcCalc.CalcCRC16 (buff);
										buff = reader.ReadBytes (10000);
										// Progress is measured before the current chunk, so a
										// 25000-byte file reports 0, 0.4, 0.8.
										progress (10000f * counter / stream.Length);

										counter++;
										yield return null;
								}
						}
				}
				ushort ret = crcCalc.CompleteCalcCRC16 ();
				callBack (ret);
		}

}

/// <summary>
/// CRC-16/CCITT-FALSE (catalogued as CRC-16/IBM-3740): polynomial 0x1021, initial value 0xFFFF,
/// not reflected, no final XOR; "123456789" gives 0x29B1. The data may be fed in any number of
/// chunks between StartCalcCRC16 and CompleteCalcCRC16.
/// </summary>
public class Crc16
{
	private ushort crc;

	public void StartCalcCRC16()
	{
		crc = 0xFFFF;
	}

	public void CalcCRC16(byte[] buff)
	{
		foreach (byte b in buff)
		{
			crc ^= (ushort)(b << 8);
			for (int i = 0; i < 8; i++)
			{
				crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
			}
		}
	}

	public ushort CompleteCalcCRC16()
	{
		return crc;
	}
}

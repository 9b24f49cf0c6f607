using System;

/// <summary>
/// Calls back on the beats of the BGM. Update calls each callback of a beat type once for every unit of that
/// type the playback has completed since the last Update; a one-shot quantizer drops a callback after its call.
/// </summary>
public class Quantizer
{
	private readonly LuminesBgm bgm;
	private readonly bool oneShot;
	private readonly Action<Beat.Type, Tempo>[] callbacks = new Action<Beat.Type, Tempo>[Beat.TypeNum];
	private readonly int[] counts = new int[Beat.TypeNum];

	public Quantizer(LuminesBgm bgm, bool oneShot)
	{
		this.bgm = bgm;
		this.oneShot = oneShot;
		Count();
	}

	public void Attach(Beat.Type type, Action<Beat.Type, Tempo> callback)
	{
		callbacks[(int)type] += callback;
	}

	public void Detach(Beat.Type type, Action<Beat.Type, Tempo> callback)
	{
		callbacks[(int)type] -= callback;
	}

	public void Update()
	{
		int[] last = (int[])counts.Clone();
		Count();
		for (int i = 0; i < Beat.TypeNum; i++)
		{
			for (int n = last[i]; n < counts[i] && callbacks[i] != null; n++)
			{
				Action<Beat.Type, Tempo> callback = callbacks[i];
				if (oneShot)
				{
					callbacks[i] = null;
				}
				callback((Beat.Type)i, bgm.tempo);
			}
		}
	}

	private void Count()
	{
		for (int i = 0; i < Beat.TypeNum; i++)
		{
			counts[i] = bgm.tempo == null ? 0 : bgm.tempo.BeatCount((Beat.Type)i);
		}
	}
}

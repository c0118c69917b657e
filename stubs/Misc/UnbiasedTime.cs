// Stand-in for the Unbiased Time plugin: the engine's start date plus its unscaled time, no device clock.
using System;
using UnityEngine;

public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();

	public DateTime Now()
	{
		return EngineHost.StartDate + TimeSpan.FromSeconds(Time.realtimeSinceStartup);
	}
}

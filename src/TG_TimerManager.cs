/*
 * Keeps three independent elapsed-time totals in seconds, added in Update from unscaled delta
 * time, so changing Time.timeScale does not slow them. Each Start call zeroes its own counter and
 * begins accumulating, and each Stop freezes it. The public fields keep their last value until the
 * next Start. Totals advance once per frame, and only while this singleton's object is active.
 */
using UnityEngine;

public class TG_TimerManager : MyTools_GenericSingleton<TG_TimerManager>
{
	public float playTimeSession;

	public float playTimeBattle;

	public float upgradeSessionTime;

	private bool trackingSessionPlaytime;

	private bool trackingBattlePlaytime;

	private bool trackingUpgradeSessionTime;

	private void Update()
	{
		if (trackingSessionPlaytime)
		{
			playTimeSession += Time.unscaledDeltaTime;
		}
		if (trackingBattlePlaytime)
		{
			playTimeBattle += Time.unscaledDeltaTime;
		}
		if (trackingUpgradeSessionTime)
		{
			upgradeSessionTime += Time.unscaledDeltaTime;
		}
	}

	public void StartSessionPlaytimeRecording()
	{
		playTimeSession = 0f;
		trackingSessionPlaytime = true;
	}

	public void StopSessionPlaytimeRecording()
	{
		trackingSessionPlaytime = false;
	}

	public void StartBattlePlaytimeRecording()
	{
		playTimeBattle = 0f;
		trackingBattlePlaytime = true;
	}

	public void StopBattlePlaytimeRecording()
	{
		trackingBattlePlaytime = false;
	}

	public void StartUpgradeSessionTimeRecording()
	{
		upgradeSessionTime = 0f;
		trackingUpgradeSessionTime = true;
	}

	public void StopUpgradeSessionTimeRecording()
	{
		trackingUpgradeSessionTime = false;
	}
}

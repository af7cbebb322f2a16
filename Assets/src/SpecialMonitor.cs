/*
 * Subscribes in Start to the static idle, active and cooldown events of AniformSpecial and to the
 * active events of DroneSpecial. Each handler writes the event through CLog together with the
 * current TimeUtil milliseconds, so the logged begin and end times can be compared with when the
 * event actually arrived. OnDestroy removes every subscription.
 */
using System;
using UnityEngine;

public class SpecialMonitor : MonoBehaviour {

	private void Start()
	{
		// Because subscription happens in Start, events raised before the component first starts
		// are not logged.
		AniformSpecial.onSpecialIdle += new Action<int>(this.HandleonSpecialIdle);
		AniformSpecial.onSpecialActiveBegin += new Action<int, double, double>(this.HandleonAniformSpecialActiveBegin);
		AniformSpecial.onSpecialActiveEnd += new Action<int>(this.HandleonAniformSpecialActiveEnd);
		AniformSpecial.onSpecialCooldownBegin += new Action<int, double, double>(this.HandleonSpecialCooldownBegin);
		AniformSpecial.onSpecialCooldownEnd += new Action<int>(this.HandleonSpecialCooldownEnd);
		DroneSpecial.onSpecialActiveBegin += new Action<int, double, double>(this.HandleonDroneSpecialActiveBegin);
		DroneSpecial.onSpecialActiveEnd += new Action<int>(this.HandleonDroneSpecialActiveEnd);
	}

	private void OnDestroy()
	{
		// Removing a new delegate instance works because delegates compare equal by target and
		// method. Without these lines, the static events would keep the destroyed component
		// referenced and keep calling it.
		AniformSpecial.onSpecialIdle -= new Action<int>(this.HandleonSpecialIdle);
		AniformSpecial.onSpecialActiveBegin -= new Action<int, double, double>(this.HandleonAniformSpecialActiveBegin);
		AniformSpecial.onSpecialActiveEnd -= new Action<int>(this.HandleonAniformSpecialActiveEnd);
		AniformSpecial.onSpecialCooldownBegin -= new Action<int, double, double>(this.HandleonSpecialCooldownBegin);
		AniformSpecial.onSpecialCooldownEnd -= new Action<int>(this.HandleonSpecialCooldownEnd);
		DroneSpecial.onSpecialActiveBegin -= new Action<int, double, double>(this.HandleonDroneSpecialActiveBegin);
		DroneSpecial.onSpecialActiveEnd -= new Action<int>(this.HandleonDroneSpecialActiveEnd);
	}

	private void HandleonSpecialIdle(int specialId)
	{
		// The idle event carries only the id, so the current time is the only timing logged.
		CLog.Log(string.Format("Special Idle: specialId={0}, currentTime={1}", specialId, TimeUtil.CurrentMilliseconds));
	}

	private void HandleonAniformSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
	{
		// The four values fill placeholders {0} to {3} from one object array, the begin and end
		// times followed by the time of arrival.
		CLog.Log(string.Format("Special Active Begin: specialId={0}, activeBeginTime={1}, activeEndTime={2}, currentTime={3}", new object[]
		{
			specialId,
			activeBeginTime,
			activeEndTime,
			TimeUtil.CurrentMilliseconds
		}));
	}

	private void HandleonAniformSpecialActiveEnd(int specialId)
	{
		CLog.Log(string.Format("Special Active End: specialId={0}, currentTime={1}", specialId, TimeUtil.CurrentMilliseconds));
	}

	private void HandleonSpecialCooldownBegin(int specialId, double cooldownBeginTime, double cooldownEndTime)
	{
		// Logs the cooldown window in the same layout as the active window.
		CLog.Log(string.Format("Special Cooldown Begin: specialId={0}, cooldownBeginTime={1}, cooldownEndTime={2}, currentTime={3}", new object[]
		{
			specialId,
			cooldownBeginTime,
			cooldownEndTime,
			TimeUtil.CurrentMilliseconds
		}));
	}

	private void HandleonSpecialCooldownEnd(int specialId)
	{
		CLog.Log(string.Format("Special CooldownEnd: specialId={0}, currentTime={1}", specialId, TimeUtil.CurrentMilliseconds));
	}

	private void HandleonDroneSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
	{
		// A DroneSpecial's id comes from its referenced AniformSpecial's prototype, so the
		// "DroneSpecial" prefix is what tells these lines apart from AniformSpecial ones with the
		// same id.
		CLog.Log(string.Format("DroneSpecial Active Begin: specialId={0}, activeBeginTime={1}, activeEndTime={2}, currentTime={3}", new object[]
		{
			specialId,
			activeBeginTime,
			activeEndTime,
			TimeUtil.CurrentMilliseconds
		}));
	}

	private void HandleonDroneSpecialActiveEnd(int specialId)
	{
		CLog.Log(string.Format("DroneSpecial Active End: specialId={0}, currentTime={1}", specialId, TimeUtil.CurrentMilliseconds));
	}
}

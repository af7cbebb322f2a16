/*
 * Times one temporary activation of a special. Active applies the referenced AniformSpecial's
 * effect and records begin and end times in TimeUtil milliseconds. Update, called repeatedly by
 * the owner, ends the activation once the current time reaches the end. Ending removes the effect,
 * raises onSpecialActiveEnd and detaches the special from its DroneSpecialMgr list. The static
 * events carry the special's id, which comes from the referenced special's prototype.
 */
using System;

public class DroneSpecial {

	private DroneSpecialMgr m_mgr = null;
	private AniformSpecial m_refSpecial = null;
	private double m_activeBeginTime = 0;
	private double m_activeEndTime = 0;
	/// <summary>
	/// Length of the activation in milliseconds. It must be set before Active, as
	/// DroneSpecialMgr.Spawn does.
	/// </summary>
	private double m_activeDuration = 0;
	private bool m_isActive = false;

	public static event Action<int, double, double> onSpecialActiveBegin;
	public static event Action<int> onSpecialActiveEnd;

	public double ActiveDuration
	{
		get
		{
			return m_activeDuration;
		}
		set
		{
			m_activeDuration = value;
		}
	}

	public int ActiveDurationSecond
	{
		get
		{
			// Rounds milliseconds to whole seconds with Math.Round's default to-even rule, so 2500
			// ms gives 2 and 3500 ms gives 4.
			return (int)Math.Round(m_activeDuration / 1000d);
		}
	}

	public DroneSpecialMgr Mgr
	{
		get
		{
			return m_mgr;
		}
		set
		{
			m_mgr = value;
		}
	}

	public int SpecialId
	{
		get
		{
			return Prototype.specialId;
		}
	}

	public string LocalizedName
	{
		get
		{
			return Prototype.localizedName;
		}
	}

	public string LocalizedDesc
	{
		get
		{
			return Prototype.localizedDesc;
		}
	}

	public string Icon
	{
		get
		{
			return Prototype.icon;
		}
	}

	public double EffectValue
	{
		get
		{
			return m_refSpecial.EffectValue;
		}
	}

	public AniformSpecialPrototype Prototype
	{
		get
		{
			return m_refSpecial.Prototype;
		}
	}

	public bool IsActive
	{
		get
		{
			return m_isActive;
		}
	}

	public int RemainTime
	{
		get
		{
			int result = 0;
			// While inactive, this reports the full duration rounded to seconds. While active, it
			// truncates the time left, so 1999 ms gives 1, and clamps at 0 once the end has
			// passed.
			if (!m_isActive)
			{
				result = ActiveDurationSecond;
			}
			else
			{
				double t = (m_activeEndTime - TimeUtil.CurrentMilliseconds) / 1000d;
				result = (int)t;
				if (result < 0)
				{
					result = 0;
				}
			}
			return result;
		}
	}

	public DroneSpecial(AniformSpecial refSepcial)
	{
		this.m_refSpecial = refSepcial;
	}

	public void Active()
	{
		this.m_isActive = true;
		this.m_refSpecial.AddEffect();
		double activeDuration = this.ActiveDuration;
		this.m_activeBeginTime = TimeUtil.CurrentMilliseconds;
		// The end time is fixed at activation, so changing ActiveDuration later does not move it.
		this.m_activeEndTime = this.m_activeBeginTime + activeDuration;
		if (DroneSpecial.onSpecialActiveBegin != null)
		{
			DroneSpecial.onSpecialActiveBegin(this.SpecialId, this.m_activeBeginTime, this.m_activeEndTime);
		}
	}

	private void ActiveOver()
	{
		this.m_isActive = false;
		this.m_refSpecial.RemoveEffect();
		if (DroneSpecial.onSpecialActiveEnd != null)
		{
			DroneSpecial.onSpecialActiveEnd(this.SpecialId);
		}
		// Clearing m_mgr after Remove means a later end does not touch the list again.
		if (this.m_mgr != null)
		{
			this.m_mgr.Remove(this);
			this.m_mgr = null;
		}
	}

	public void ActiveOverImmediately()
	{
		// The guard stops an inactive special from removing its effect or raising
		// onSpecialActiveEnd.
		if (!this.m_isActive)
		{
			return;
		}
		this.ActiveOver();
	}

	public void Update()
	{
		if (this.m_isActive)
		{
			this.UpdateStateActive();
		}
	}

	private void UpdateStateActive()
	{
		double currentMilliseconds = TimeUtil.CurrentMilliseconds;
		// Uses >=, so the activation ends on the first update at or after the end time.
		if (currentMilliseconds >= this.m_activeEndTime)
		{
			this.ActiveOver();
		}
	}
}

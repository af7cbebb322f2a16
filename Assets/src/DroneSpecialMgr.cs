/*
 * Owns the list of drone specials. Spawn builds one from the AniformSpecial at an index, scales
 * its duration by a percentage and adds it, but leaves Active to the caller. Each DroneSpecial
 * removes itself from the list through its Mgr reference when its activation ends.
 */
using System.Collections.Generic;

public class DroneSpecialMgr {

	private List<DroneSpecial> m_droneSpecials = new List<DroneSpecial>();

	public void Add(DroneSpecial droneSpecial)
	{
		this.m_droneSpecials.Add(droneSpecial);
		// The back-reference lets the special remove itself from this list when it ends.
		droneSpecial.Mgr = this;
	}

	public void Remove(DroneSpecial droneSpecial)
	{
		this.m_droneSpecials.Remove(droneSpecial);
	}

	public int Count
	{
		get
		{
			return this.m_droneSpecials.Count;
		}
	}

	/// <summary>
	/// Returns the first special with that id, or null if none matches.
	/// </summary>
	public DroneSpecial GetById(int specialId)
	{
		foreach (DroneSpecial current in this.m_droneSpecials)
		{
			if (current.SpecialId == specialId)
			{
				return current;
			}
		}
		return null;
	}

	public DroneSpecial GetByPosition(int aniformSpecialIndex)
	{
		// Maps the index to a special id through AniformSpecialModule. The result is null if no
		// special sits at the index or none with its id was spawned.
		AniformSpecialMgr specialMgr = AniformSpecialModule.Instance.SpecialMgr;
		AniformSpecial special = specialMgr.GetByIndex(aniformSpecialIndex);
		if (special == null)
		{
			return null;
		}
		int specialId = special.SpecialId;
		DroneSpecial byId = this.GetById(specialId);
		return byId;
	}

	public DroneSpecial Spawn(int aniformSpecialIndex, int activeTimePercent)
	{
		AniformSpecialMgr specialMgr = AniformSpecialModule.Instance.SpecialMgr;
		AniformSpecial special = specialMgr.GetByIndex(aniformSpecialIndex);
		if (special == null)
		{
			return null;
		}
		DroneSpecial droneSpecial = new DroneSpecial(special);
		// The duration is scaled by the percent from Formular.IntPercentToFloat and divided by
		// 1000, then passed through Formular.RoundSecondsToMilliSeconds.
		double activeDuration = special.ActiveDuration * Formular.IntPercentToFloat(activeTimePercent);
		activeDuration /= 1000.0;
		activeDuration = Formular.RoundSecondsToMilliSeconds(activeDuration);
		droneSpecial.ActiveDuration = activeDuration;
		this.Add(droneSpecial);
		return droneSpecial;
	}

	public void Update()
	{
		int count = this.m_droneSpecials.Count;
		// Runs backwards because an update can end a special, which removes it from this list;
		// going from the end keeps the indices still to visit valid.
		for (int i = count - 1; i >= 0; i--)
		{
			this.m_droneSpecials[i].Update();
		}
	}

	public void ActiveOverImmediately()
	{
		// Goes backwards for the same reason: each ended special removes itself during the loop.
		for (int i = this.Count - 1; i >= 0; i--)
		{
			this.m_droneSpecials[i].ActiveOverImmediately();
		}
	}
}

/*
 * Base for asset slices that move fields to and from AnimationConfiguration.
 */
using UnityEngine;

public abstract class AnimationCfgBase : ScriptableObject {

	public abstract void LoadFrom(AnimationConfiguration cfg);

	public abstract void CopyTo(AnimationConfiguration cfg);
}

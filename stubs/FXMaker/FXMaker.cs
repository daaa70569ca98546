// Stand-in for the FXMaker plug-in: NcEffectBehaviour, NcEffectAniBehaviour and NsEffectManager,
// which passes speed and activation changes on to the effects under an object.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
	}

	public virtual void OnSetActiveRecursively(bool bActive)
	{
	}
}

public class NcEffectAniBehaviour : NcEffectBehaviour
{
	public float m_fStartTime;
	public int m_nResetCount;

	// Restarts the replay from now.
	public virtual void OnResetReplayStage(bool bClearOldParticle)
	{
		m_fStartTime = Time.time;
		m_nResetCount++;
	}
}

public static class NsEffectManager
{
	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		foreach (var effect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
		{
			effect.OnUpdateEffectSpeed(fSpeedRate, true);
		}
	}

	public static void SetActiveRecursively(GameObject target, bool bActive)
	{
		foreach (var effect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
		{
			effect.OnSetActiveRecursively(bActive);
		}
		target.SetActive(bActive);
	}
}

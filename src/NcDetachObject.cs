/*
 * Links a second GameObject to an effect, so that runtime speed changes and recursive activation
 * are passed on to it through NsEffectManager.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
	public GameObject			m_LinkGameObject = null;
	
	public static NcDetachObject Create( GameObject parentObj, GameObject linkObject )
	{
		NcDetachObject scp = parentObj.AddComponent<NcDetachObject>();
		scp.m_LinkGameObject = linkObject;
		return scp;
	}

	public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
	{
		// Non-runtime speed updates are ignored.
		if( bRuntime )
		{
			NsEffectManager.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
		}
	}

	public override void OnSetActiveRecursively( bool bActive )
	{
		if( m_LinkGameObject != null )
		{
			NsEffectManager.SetActiveRecursively( m_LinkGameObject, bActive );
		}
	}
}

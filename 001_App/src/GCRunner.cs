/*
 * A component that survives scene loads and forces a garbage collection at most once every two
 * seconds while enabled, timed from m_LastCollectTime. SetCGEnableDelay re-enables collection and
 * pushes the next one back: with a delay of 3 at time 10, the next collection comes at time 15.
 */
using UnityEngine;
using System;

public class GCRunner : MonoBehaviour {

	public static bool m_IsCollectEnable = true;
	public static float m_LastCollectTime;


	void Awake( ){

		DontDestroyOnLoad( gameObject );
		m_IsCollectEnable	= true;
		m_LastCollectTime	= Time.time;
	
	}

	public void Update( ){

		if( m_IsCollectEnable == false )
			return;

		float y = Time.time;
		if( 2.0f <= ( y - m_LastCollectTime ) ) {
			GC.Collect();
			m_LastCollectTime = y;
		}
	}

	
	// 許可フラグ設定関数
	// f		許可フラグ	true：○	false：×
	public static void SetGCEnableFlag( bool f ) {
		m_IsCollectEnable = f;
	}
	
	// GC動作許可フラグ設定関数
	// d		タイムディレイ
	public static void SetCGEnableDelay( float d ) {
		SetGCEnableFlag( true );
		m_LastCollectTime = Time.time + d;
	}


	
}

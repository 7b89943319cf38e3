/*
 * Plays preset character animations on an SsSprite. Play picks a preset by id and copies its
 * timing and frame range into this component. It then repeatedly invokes StartAnime, which plays
 * the animation and, for looping presets, subscribes AnimationFinished. That handler counts loops
 * and either rewinds the sprite to the loop frame range or marks it stopped. Stop cancels the
 * repeated invoke and drops the finished handlers.
 */
using UnityEngine;
using App.Util;
using App.View.Common.Bind;

[RequireComponent(typeof(SsSprite))]
public class CharacterAnimationControll : CharaAvatarView
{
	private const string ANIMATION_START_FUNC = "StartAnime";

	public int AnimationModelID;
	public float startWaitTime;
	public bool isLoop = true;
	public float LoopInterval;
	public int LoopStartFrame;
	public int LoopEndFrame;
	public int AnimationLoopCount;
	
	protected int loopCount;
	
	protected SsSprite charaSprite;
	protected bool isStop;
	
	public override void Awake() 
	{
		charaSprite = GetComponent<SsSprite>();
	}
	
	/// <summary>
	/// A negative id keeps the current AnimationModelID, so Play() replays the last chosen preset.
	/// </summary>
	public void Play(int id = -1)
	{
		if(id >= 0) AnimationModelID = id;
		//モデルから再生に必要なパラメータをセットする
		renderer.enabled = true;
		SetAnimationModel( AnimationModelID );
		
		AnimationInitialize(true);
		// StartAnime first runs after startWaitTime seconds and then every LoopInterval seconds.
		InvokeRepeating( ANIMATION_START_FUNC, startWaitTime, LoopInterval );
	}
	
	private void ModelParse(CharacterAnimation anime)
	{
		aniamtion = anime.avatarAnime;
		startWaitTime = anime.startWaitTime;
		isLoop = anime.isLoop;
		LoopInterval = anime.LoopInterval;
		LoopStartFrame = anime.LoopStartFrame;
		LoopEndFrame = anime.LoopEndFrame;
		AnimationLoopCount = anime.AnimationLoopCount;
		charaSprite.PlayCount = anime.PlayCount;
	}
	
	/// <summary>
	/// Ids 1 to 5 pick a preset. Any other id keeps a plain CharacterAnimation whose fields hold
	/// their defaults.
	/// </summary>
	private void SetAnimationModel(int type)
	{
		CharacterAnimation anim = new CharacterAnimation();
		//アニメーションタイプで判別する
		switch(type)
		{
			//フロリック１
			case 1:
				anim = new CH_ANIME_FLOLIC_LOOP1();
				break;
			//フロリック３
			case 2:
				anim = new CH_ANIME_FLOLIC_LOOP3();
				break;
			//ダンス
			case 3:
				anim = new CH_ANIME_DANCE();
				break;
			//立ち悲しみ１
			case 4:
				anim = new CH_ANIME_SAD_LOOP1();
				break;
			//立ち悲しみ３
			case 5:
				anim = new CH_ANIME_SAD_LOOP3();
				break;
		}
		
		ModelParse(anim);
	}
	
	//アニメーション再生の初期化
	private void AnimationInitialize(bool isFirst = false)
	{
		// With isFirst true nothing happens. Only later rewinds apply the loop range, and an
		// EndFrame of 0 leaves the sprite's end frame unchanged.
		if(isFirst == false)
		{
			//モデルからアニメーション開始フレームを設定
			charaSprite.StartFrame = LoopStartFrame;
			if(LoopEndFrame != 0)
			{
				//モデルからアニメーション終了フレームを設定
				charaSprite.EndFrame = LoopEndFrame;
			}
		}
	}
	
	/******************************
	イベント登録
	******************************/
	private void StartAnime()
	{
		//アニメーションイベントを登録する
		if(isLoop == true)
		{
			// Removing before adding keeps exactly one subscription, even though StartAnime is
			// invoked repeatedly.
			charaSprite.AnimationFinished -= AnimationFinished;
			charaSprite.AnimationFinished += AnimationFinished;
		}
		PlayAnimation( aniamtion );
	}
	/******************************
	イベント関数
	******************************/
	//アニメーションが終了したとき
	public virtual void AnimationFinished(SsSprite sprite)
	{
		//アニメーションのループ回数を満たしているかどうか
		if(AnimationLoopCount != 0)
		{
			// loopCount is not reset here or in Play. With AnimationLoopCount 3, the first two
			// finishes rewind and the third sets isStop and returns.
			loopCount++;
			if(loopCount >= AnimationLoopCount)
			{
				isStop = true;
				return;
			}
		}
		
		// Resets the sprite's play state, then applies the loop frame range for the next pass.
		charaSprite.ResetAnimationStatus();
		AnimationInitialize();
	}
	
	/******************************
	アニメーションを強制停止
	******************************/
	//アニメーション強制停止
	public void Stop()
	{
		CancelInvoke(ANIMATION_START_FUNC);

		// Assigning null removes every handler on AnimationFinished, not only this component's.
		charaSprite.AnimationFinished = null;
		isLoop = false;
	}
}

//キャラアニメーションのステータス
public class CH_ANIME_FLOLIC_LOOP1 : CharacterAnimation
{
	/// <summary>
	/// Waits 0.25 s, then replays FROLIC every 1.7 s, playing it once each time.
	/// </summary>
	public CH_ANIME_FLOLIC_LOOP1()
	{
		avatarAnime = AvatarAnimation.FROLIC;
		startWaitTime = 0.25f;
		isLoop = true;
		LoopInterval = 1.7f;
		LoopStartFrame = 0;
		LoopEndFrame = 0;
		AnimationLoopCount = 0;
		PlayCount = 1;
	}
}
public class CH_ANIME_FLOLIC_LOOP3 : CharacterAnimation
{
    public CH_ANIME_FLOLIC_LOOP3()
	{
		avatarAnime = AvatarAnimation.FROLIC;
		startWaitTime = 0;
		isLoop = true;
		LoopInterval = 1.0f;
		LoopStartFrame = 0;
		LoopEndFrame = 0;
		AnimationLoopCount = 0;
		PlayCount = 3;
	}
}
public class CH_ANIME_DANCE : CharacterAnimation
{
    public CH_ANIME_DANCE()
	{
		avatarAnime = AvatarAnimation.DANCE;
		startWaitTime = 0;
		isLoop = false;
		LoopInterval = 0;
		LoopStartFrame = 0;
		LoopEndFrame = 0;
		AnimationLoopCount = 0;
		PlayCount = 0;
	}
}
public class CH_ANIME_SAD_LOOP1 : CharacterAnimation
{
    public CH_ANIME_SAD_LOOP1()
	{
		avatarAnime = AvatarAnimation.STAND;
		startWaitTime = 0;
		isLoop = true;
		LoopInterval = 0;
		LoopStartFrame = 0;
		LoopEndFrame = 0;
		AnimationLoopCount = 0;
		PlayCount = 1;
	}
}
public class CH_ANIME_SAD_LOOP3 : CharacterAnimation
{
    public CH_ANIME_SAD_LOOP3()
	{
		avatarAnime = AvatarAnimation.STAND;
		startWaitTime = 0;
		isLoop = true;
		LoopInterval = 0;
		LoopStartFrame = 0;
		LoopEndFrame = 0;
		AnimationLoopCount = 0;
		PlayCount = 3;
	}
}

//キャラアニメーションのステータス
public class CharacterAnimation
{
	/// <summary>
	/// Plain parameter set that ModelParse copies field by field into the component.
	/// </summary>
	public AvatarAnimation avatarAnime;

    public float startWaitTime;
	public bool isLoop = true;
	public float LoopInterval;
	public int LoopStartFrame;
	public int LoopEndFrame;
	public int AnimationLoopCount;
	public int PlayCount;
	
	protected int loopCount;
	
	protected SsSprite charaSprite;
	protected bool isStop;
}

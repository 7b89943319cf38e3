/*
 * Camera image effect that plays a timed mask transition over the rendered frame during scene
 * loading. Show and Hide pick an animation curve and arm a first-frame handler. That handler sets
 * aspect-ratio shader values and hands off to a loop handler. Each frame, the loop handler
 * evaluates the curve against real time, drives the material's scale and alpha, and blits through
 * the material. Once the duration passes the completion callback runs once; after Show the effect
 * then stops and deactivates the parent object, while after Hide it keeps blitting with the last
 * material values.
 */
using UnityEngine;
using System;

public class SceneLoadingMaskCamera : SceneLoadingBaseView
{
	
	private const string SH_MY_SCALE = "_MyScale";
	private const string SH_MY_RATE_X = "_MyRateX";
	private const string SH_MY_RATE_Y = "_MyRateY";
	private const string SH_MY_ALPHA = "_MyAlpha";
	
	private delegate void OnRenderImageDelegate(RenderTexture srcRT,RenderTexture dstRT);
	private OnRenderImageDelegate _onRenderImage;
	
	public System.Action _complete = null;
	
	[SerializeField]
	protected Material _mat = null;
	[SerializeField]
	protected float _matScale = 100;
	
	[SerializeField]
	private float _duration = 1;
	private AnimationCurve _aniCurve = null;
	
	[SerializeField]
	public AnimationCurve _aniCurveShow = new AnimationCurve(new Keyframe(0,0),new Keyframe(1,1));
	[SerializeField]
	public AnimationCurve _aniCurveHide = new AnimationCurve(new Keyframe(0,0),new Keyframe(1,1));
	
	
	private float _lastTime = 0;
	private bool _keepDrawing = false;
	
	private int _shMyScale = 0;
	private int _shMyRateX = 0;
	private int _shMyRateY = 0;	
	private int _shMyAlpha = 0;
	
	private void Awake(){
		// Curves are rebuilt here so their end time matches _duration, replacing the serialized
		// defaults; the Hide curve rises from 0 to 1 and the Show curve falls from 1 to 0.
		_aniCurveHide = new AnimationCurve(new Keyframe(0,0,0,0),new Keyframe(_duration,1,6.4f,6.4f));
		_aniCurveShow = new AnimationCurve(new Keyframe(0,1,-6.4f,-6.4f),new Keyframe(_duration,0,0,0));
		
		_shMyScale = Shader.PropertyToID(SH_MY_SCALE);
		_shMyRateX = Shader.PropertyToID(SH_MY_RATE_X);
		_shMyRateY = Shader.PropertyToID(SH_MY_RATE_Y);
		_shMyAlpha = Shader.PropertyToID(SH_MY_ALPHA);
	}
	
	private void Destroy(){
		_onRenderImage = null;
	}
	
	private void OnRenderImage(RenderTexture srcRT,RenderTexture dstRT){
		if(_onRenderImage != null || _keepDrawing){
			_onRenderImage(srcRT,dstRT);
		}
	}
	
	public override void Show(System.Action complete = null){
		_keepDrawing = false;
		_complete = complete;
		_aniCurve = _aniCurveShow;
		_onRenderImage = OnRenderImageFirstEvent;
	}
	
	public override void Hide(System.Action complete = null){
		_keepDrawing = true;
		_complete = complete;
		_aniCurve = _aniCurveHide;
		_onRenderImage = OnRenderImageFirstEvent;
		
	}
	
	private void OnRenderImageFirstEvent(RenderTexture srcRT,RenderTexture dstRT){
		if(srcRT.width > srcRT.height){
			// Longer side over shorter, e.g. a 1920x1080 source gives rate 1.777 on X and 1 on Y.
			float rate = (float)srcRT.width / (float)srcRT.height;
			_mat.SetFloat(_shMyRateX, rate);
			_mat.SetFloat(_shMyRateY, 1f);
		} else {
			float rate = (float)srcRT.height / (float)srcRT.width;
			_mat.SetFloat(_shMyRateX, 1f);
			_mat.SetFloat(_shMyRateY, rate);
		}
		
		// Real time is used so the transition still advances when Time.timeScale is zero.
		_lastTime = Time.realtimeSinceStartup;
		OnRenderImageLoopEvent(srcRT,dstRT);
		_onRenderImage = OnRenderImageLoopEvent;
	}
	
	private void OnRenderImageLoopEvent(RenderTexture srcRT,RenderTexture dstRT){
		
		float td = Time.realtimeSinceStartup - _lastTime;
		if(td < _duration){
			float e = _aniCurve.Evaluate(td);
			_mat.SetFloat(_shMyScale,e*_matScale);
			_mat.SetFloat(_shMyAlpha,e/_duration);
		} else {
			if(_complete != null){
				_complete();
			}

			_aniCurve = null;
			_complete = null;
			if(_keepDrawing == false){
				_onRenderImage = null;
				transform.parent.gameObject.SetActive(false);
			}
		}
		
        Graphics.Blit(srcRT,dstRT,_mat);
	}
}

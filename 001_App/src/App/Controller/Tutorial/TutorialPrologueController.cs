/*
 * Shows the prologue story one line at a time. OnLoad splits the localized story into lines and
 * creates a hidden label for each one, stacked downward. Once the load animation completes, Update
 * reveals one line every delay seconds. A touch through OnNext reveals all lines at once. When
 * every line is shown, the finger appears after a further delay, and the next touch loads the
 * Tutorial_Initialize scene.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using App.Service;
using App.Util;
using App.View;
using App.View.Audio;
using App.View.Common;

namespace App.Controller.Tutorial
{
	public class TutorialPrologueController : SceneController
	{
		public float  delay = 1.5f;
		public GameObject target;
		public UILabel prefab;
		public GameObject finger;
		/// <summary>
		/// Line i is placed at y = -32 * i, so the third line (i = 2) sits at -64.
		/// </summary>
		private Vector3 grid = new Vector3 ( 0, 32, 0 );
		private int    index;
		private string[] strArray;
		
		
		List<GameObject> textList;
		private float time;
		private bool isTouch;
		
		private bool isStarted;
		
		public override IEnumerator OnLoad ( ControllerRequest request )
		{
			textList = new List< GameObject >();
			
			loadAnimationCompleted = new AnimationComplete ( OnAnimationCompleted );
			string storyString = Localization.instance.Get ( "Tutorial_Prologue_Story" );

			
			finger.SetActive ( false );

			// Windows line endings are normalized first so that no line keeps a trailing carriage
			// return.
			strArray = storyString.Replace ( "\r\n", "\n" ).Split( new char[]{ '\n' } );
			
			CreateStoryForAll ();

			yield break;
		}
		
		protected IEnumerator OnAnimationCompleted ()
		{
			isStarted = true;
			yield break;
		}
		
		private void CreateStoryForAll ()
		{
			for( int i = 0; i < strArray.Length; i++ )
			{
				CreateStory ( target, i );
			}
		}
		
		private void CreateStory ( GameObject parent, int index )
		{
			var title = NGUITools.AddChild ( target, prefab.gameObject );
			// Labels are named with two-digit indices such as "00" and "01".
			title.name = index.ToString ( "00" );
			title.transform.localPosition = ( grid * ( index * -1 ) );
			title.SetActive ( false );
			
			textList.Add ( title );
			
			var label = title.GetComponent<UILabel>();
			label.alpha = 0;
			label.text =  strArray[ index ];
		}
		
		private bool isDone;
		
		private void Next ()
		{
			if ( textList.Count >= this.index && textList [ this.index ] != null )
			{
				textList [ this.index ].SetActive ( true );
				this.index++;
			}
		}
		
		IEnumerator End ()
		{
			yield return new WaitForSeconds( this.delay );
			
			finger.SetActive ( true );
		}
		
		void Update () 
		{
			if ( !isStarted || isDone )
			{
				return;
			}
			
			// A touch is handled on the next Update after OnNext, not immediately.
			if ( isTouch )
			{
				ShowAllStory ();
				isTouch = false;
			}
			
			if ( this.index < strArray.Length )
			{
				// Time accumulates per frame and resets once a line is shown, so lines appear
				// about delay seconds apart.
				time += Time.deltaTime;
				if ( this.time >= this.delay  )
				{
					time = 0;
					Next ();
				}
				
			} else {
				
				isDone = true;
				StartCoroutine ( End () );
			}
			
		}
		
		private void OnNext ()
		{
			// Before every line is shown, a touch only requests revealing them all.
			if ( isDone )
			{
				PlaySubmitSE.Play ();
				Global.SceneManager.LoadScene ( "Tutorial_Initialize" );
				return;
			}
			
			isTouch = true;
		}
		
		protected void ShowAllStory ()
		{
			textList.ForEach ( ( GameObject obj ) =>
			{
				obj.SetActive ( true );
			} );
			
			index = textList.Count - 1;
		}
	}
}

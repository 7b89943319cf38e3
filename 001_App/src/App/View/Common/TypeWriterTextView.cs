/*
 * Reveals mText on the sibling UILabel one character at a time in Update, waiting longer after
 * sentence ends and line breaks, then calls the completion callback, stops, and by default removes
 * this component.
 */
using UnityEngine;

namespace App.View.Common
{
	[RequireComponent(typeof(UILabel))]
	public class TypeWriterTextView : MonoBehaviour
	{
		private UILabel mLabel;
		public string mText;
		private int mOffset;
		private float mNextChar;
		public int charsPerSecond=40;
		public bool isAlive=true;
		public bool OnCompletedDestroy=true;

		private OnCompleteTypeWrite onCompleteTypeWrite;

		public void Play (string text)
		{
			mOffset=0;
			isAlive=true;
			mText=text;
		}

		public void Play (string text, OnCompleteTypeWrite callback)
		{
            this.Play(text);
			// += adds to any callback already set, so repeated Play calls with callbacks run all
			// of them at the end; setOnCompleteTypeWrite replaces them instead.
			this.onCompleteTypeWrite += callback;
		}
		
		public TypeWriterTextView SetPerSecond (int second)
		{
			charsPerSecond=second;
			return this;
		}

        /// <summary>
        /// 本当は <see cref="Play"/> で指定できるようにしたかったが、外部でいるときに使いたかったため、セッターにする。
        /// </summary>
        /// <param name="onCompleteTypeWrite"></param>
		public void setOnCompleteTypeWrite ( OnCompleteTypeWrite onCompleteTypeWrite )
		{
			this.onCompleteTypeWrite = onCompleteTypeWrite;
		}
		
		void Update ()
		{
			if(!isAlive) return;
			
			if (this.mLabel == null)
			{
				this.mLabel = this.GetComponent<UILabel>();
			}
			
			if (mText!=null && mOffset < mText.Length)
			{
				if (mNextChar <= Time.time)
				{
					// Clamped to at least 1 so the delay below cannot divide by zero.
					charsPerSecond = Mathf.Max(1, charsPerSecond);

					// Periods and end-of-line characters should pause for a longer time.
					float delay = 1f / charsPerSecond;
					char c = mText[mOffset];
					if ((c == '.' || c == '\n' || c == '!' || c == '?'))//空白のみは引かない
					{
						// Example: at 40 per second a plain character waits 0.025 s, while '.',
						// '!', '?' or a newline waits 0.1 s.
						delay *= 4f;
					}
					mNextChar = Time.time + delay;
					mLabel.text = mText.Substring(0, ++mOffset);
				}
			}
			else
			{
				//処理が終わったら削除とします。
			
				if (onCompleteTypeWrite != null)
				{
					// Null text also lands here, so a live component with no text completes on its
					// first Update.
					onCompleteTypeWrite();
				}
				
				isAlive=false;
				if (OnCompletedDestroy)
				{
					// Removes only this component; the label and its text stay.
					Destroy(this);
				}
			}
		}
	}
}

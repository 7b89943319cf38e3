/*
 * Displays one roulette bonus as a text label on a tinted sprite, and defines a serializable pair
 * of a bonus type and its display text.
 */
using App.Model.Floor.Events;
using App.View.Common;
using UnityEngine;

/// <summary>
/// ルーレットのボーナスのビュー
/// </summary>
namespace App.View.Floor.Events
{
	public class RouletteBonusView : MonoBehaviour 
    {
        [SerializeField]
        protected TextView textView;
		[SerializeField]
		protected UISprite splite;

        private RouletteBonusType BonusType;

		public void Initialize( string label, Color32 color )
		{
			textView.text = label;
			splite.color = color;
		}
    }
    
    [System.Serializable]
    public class RouletteBonusLabel
    {
        public RouletteBonusType type;
        public string label;

        /// <summary>
        /// Lets code build the pairs that the Inspector otherwise fills through the public fields.
        /// </summary>
        public RouletteBonusLabel(RouletteBonusType type, string label)
        {
            this.type = type;
            this.label = label;
        }
    }
}

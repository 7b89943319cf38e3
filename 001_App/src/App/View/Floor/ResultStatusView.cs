/*
 * Shows two integer values, exp and peco, in labels under the child paths Exp/Value and
 * Peco/Value.
 */
using App.Controller;
using App.Model;
using App.Model.Floor;
using App.Model.Floor.Events;
using App.Util;
using App.View.Common;


using UnityEngine;

namespace App.View.Floor
{
    public class ResultStatusView : ViewBase
    {
		#region view
		#endregion
		#region protected property
		protected int exp;
		protected int peco;
		#endregion

		#region setter
		public int Exp{set{exp = value;}}
		public int Peco{set{peco = value;}}

		#endregion
		#region delegate
		#endregion
		public override void UpdateView()
        {
        }

        /// <summary>
        /// The setters only store values; nothing appears until this is called, since UpdateView
        /// does nothing.
        /// </summary>
        public  void UpdateWidget()
        {
         	gameObject.transform.FindChild("Exp/Value").gameObject.GetComponent<UILabel>().text = exp.ToString();
			gameObject.transform.FindChild("Peco/Value").gameObject.GetComponent<UILabel>().text = peco.ToString();
		}
    }
}

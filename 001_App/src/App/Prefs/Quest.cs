/*
 * Keeps quest clear states as bits of one int. The int is read once in the constructor, changed in
 * memory and written back only when a change alters it.
 */
using System;


namespace App.Prefs
{
	public class Quest : Abstract<Quest>
	{
		public enum QuestType : int
		{
			/// <summary>
			/// Quest uses bit 1 (value 2) and Questboard bit 2 (value 4); bit 0 is never set.
			/// </summary>
			Quest = 1,
			Questboard,
		}


		private const string CLEAR_FLAG = "ClearFlag";

		protected int questClearFlag;


		public Quest() : base()
		{
			this.questClearFlag = this.GetInt( CLEAR_FLAG, 0 );
		}


		#region パブリック メソッド

		public bool ExistClearQuest()
		{
			// Any defined type whose bit is set makes this true.
			foreach ( int value in Enum.GetValues( typeof(QuestType) ) ) {
				if ( this.IsClear( value ) ) {
					return true;
				}
			}
			return false;
		}


		public bool IsClear(QuestType questType)
		{
			return this.IsClear( (int)questType );
		}


		public bool IsClear(int type)
		{
			// Example: with a flag of 4 and a type of 2, 4 & (1 << 2) is 4, so the type counts as
			// clear.
			return ( this.questClearFlag & ( 1 << type ) ) != 0;
		}


		public void SetClearFlag(bool cleard, QuestType questType)
		{
			int saveValue = this.questClearFlag;

			if ( cleard ) {
				this.SetClear( questType );
			} else {
				this.SetNotClear( questType );
			}

			// Nothing is written or saved when the bit already had the wanted state.
			if ( saveValue != this.questClearFlag ) {
				this.SetInt( CLEAR_FLAG, this.questClearFlag );
				this.Save();
			}
		}


		/// <summary>
		/// クリアしたことにする
		/// </summary>
		protected void SetClear(QuestType questType)
		{
			int value = 1 << (int)questType;
			this.questClearFlag |= value;
		}


		/// <summary>
		/// クリアしてないことにする
		/// </summary>
		protected void SetNotClear(QuestType questType)
		{
			// Example: for Questboard the mask is ~4, so a flag of 6 becomes 2.
			int value = ~( 1 << (int)questType );
			this.questClearFlag &= value;
		}
		#endregion


		protected override string GetNs() {
			return "Quest";
		}
	}
}

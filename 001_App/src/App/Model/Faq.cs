namespace App.Model
{
    /// <summary>
    /// One FAQ entry. parent links it to another entry's id, and has_child marks entries that have
    /// children.
    /// </summary>
    public class Faq : ModelBase
    {
        #region Property
        /// <summary>
        /// No
        /// </summary>
        public int id { get; protected set; }

        /// <summary>
        /// 親No
        /// </summary>
        public int parent { get; protected set; }

        /// <summary>
        /// タイトル
        /// </summary>
        public string title { get; protected set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string note { get; protected set; }

        /// <summary>
        /// 子関連有無
        /// </summary>
        public bool has_child { get; protected set; }

        #endregion
    }
}

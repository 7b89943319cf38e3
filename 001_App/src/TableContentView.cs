/*
 * Holds a Table model reference for a view through a read-write property.
 */
using UnityEngine;
using App.Model.Floor;

public class TableContentView : MonoBehaviour
{
    protected Table table;

    /// <summary>
    /// 距離を計測するためのテーブルインスタンス
    /// </summary>
    public Table Table
    {
        get { return this.table; }
        set { this.table = value; }
    }
}

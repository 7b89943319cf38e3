using UnityEngine;

namespace App.View.Gacha
{
  /// <summary>
  /// Result Star View.
  /// </summary>
  public class GachaResultStarsView : ViewBase
  {
    private const string SPRITE_NAME_IN_EVENT = "gacha_star_eve_big";
    private const string SPRITE_NAME_NORMAL = "gacha_star_big";

    [SerializeField]
    protected UISprite[] Stars;

    /// <summary>
    /// OnAwake hiding in default.
    /// </summary>
    public override void Awake()
    {
      // Hidden until ShowStars. While inactive, the object's Start and Update do not run.
      this.gameObject.SetActive(false);
    }

    /// <summary>
    /// showes the stars.
    /// </summary>
    /// <param name="isOnEvent">If set to <c>true</c> is on event.</param>
    public void ShowStars( bool isOnEvent )
    {
      // Activated first. Every star then gets the same sprite, the event one or the normal one.
      this.gameObject.SetActive(true);
      if ( isOnEvent )
      {
        _ChangeStarsView(SPRITE_NAME_IN_EVENT);
      }
      else
      {
        _ChangeStarsView(SPRITE_NAME_NORMAL);
      }
    }

    /// <summary>
    /// 星の Sprite を切り替え
    /// </summary>
    private void _ChangeStarsView( string spriteName )
    {
      foreach ( UISprite star in Stars )
      {
        star.spriteName = spriteName;
      }
    }
  }
}

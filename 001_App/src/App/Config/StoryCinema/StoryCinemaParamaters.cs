/*
 * Tuning constants for story cinema playback: cut speed, grid limits, title, fade and pre-show
 * picture/caption durations and intervals, walk distance and speeds, text speeds for three
 * settings, and offsets, scales, alphas and paddings for the opening image and caption effects.
 * Every member is a compile-time const, so its value is copied into the code that reads it, and a
 * change only takes effect once that code is rebuilt. Durations and intervals are ints and can
 * only hold whole values, while the time scale and effect values are floats.
 */
namespace App.Config.StoryCinema
{
    public class StoryCinemaParamaters
    {
        /// <summary>
        /// カットの速さ
        /// </summary>
        public const float CINEMA_TIME_SCALE = 1.3f;

        /// <summary>
        /// 最大列数
        /// </summary>
        public const int MAX_GRID_COLUMN = 5;
        /// <summary>
        /// Row limit kept beside MAX_GRID_COLUMN above; together they give 5 × 3 = 15 grid
        /// positions.
        /// </summary>
        public const int MAX_GRID_LINE = 3;

        /// <summary>
        /// 題目表示時間
        /// </summary>
        public const int DURATION_TITLE_ANIMATION = 1;

        /// <summary>
        /// 歩く距離
        /// </summary>
        public const int DISTINATION_X = 550;

        /// <summary>
        /// 歩く速さ
        /// </summary>
        public const int SPEED_WALK = 35;

        /// <summary>
        /// 走る速さ
        /// </summary>
        public const int SPEED_RUN = 50;
        /// <summary>
        /// The right padding is 30 while the height padding on the next line is 0, so only
        /// horizontal space is added around the name plate.
        /// </summary>
        public const int NAME_PLATE_PADDING_RIGHT = 30;
        public const int NAME_PLATE_PADDING_HEIGHT = 0;

        /// <summary>
        /// 文字数が遅い場合の、一秒の文字数はつ (フォント四角28の場合)
        /// </summary>
        public const int MSG_PER_SECOND_SLOW = 35;

        /// <summary>
        /// 文字数がフツーの場合の、一秒の文字数はつ (フォント四角28の場合)
        /// </summary>
        public const int MSG_PER_SECOND_NORMAL = 70;

        /// <summary>
        /// 文字数が速い場合の、一秒の文字数はつ (フォント四角28の場合)
        /// </summary>
        public const int MSG_PER_SECOND_FAST = 100;

        /// <summary>
        /// フェードインのアニメーション時間
        /// </summary>
        public const int DURATION_FADE_IN = 2;
        /// <summary>
        /// フェードアウトのアニメーション時間
        /// </summary>
        public const int DURATION_FADE_OUT = 2;

        /// <summary>
        /// タイトル表示の猶予
        /// </summary>
        public const int DURATION_PRE_TITLE_ANIMATION = 2;

        /// <summary>
        /// 演出開始の直前の画像全体表示の際に、前に表示される画像のフェードイン時間
        /// </summary>
        public const int DURATION_PRE_PIC_FADE_IN = 2;
        /// <summary>
        /// 演出開始の直前の画像全体表示の際に、前に表示される画像のフェードアウト時間
        /// </summary>
        public const int DURATION_PRE_PIC_FADE_OUT = 2;
        /// <summary>
        /// 演出開始の直前の画像全体表示の際に、表示している間隔
        /// </summary>
        public const int INTERVAL_PRE_SHOW_PICTURE = 2;

        /// <summary>
        /// 演出開始の直前のキャプション全体表示の際に、画像が表示される時のアニメーション時間
        /// </summary>
        public const int DURATION_PRE_CAP_FADE_IN = 2;
        /// <summary>
        /// 演出開始の直前のキャプション全体表示の際に、画像が表示される時のアニメーション時間
        /// </summary>
        public const int DURATION_PRE_CAP_FADE_OUT = 2;
        /// <summary>
        /// 演出開始の直前のキャプション全体表示の際に、キャプションと画像を表示している間隔
        /// </summary>
        public const int INTERVAL_PRE_SHOW_CAP = 2;

        // 画像出現演出用関連
        public const float PRE_IMAGE_MOVE_DEG_FROM_BOTTOM = 50f;
        /// <summary>
        /// All four directional offsets for the image share 50f, so the distance is the same from
        /// whichever edge it moves; change them together to keep that.
        /// </summary>
        public const float PRE_IMAGE_MOVE_DEG_FROM_TOP = 50f;
        public const float PRE_IMAGE_MOVE_DEG_FROM_RIGHT = 50f;
        public const float PRE_IMAGE_MOVE_DEG_FROM_LEFT = 50f;
        public const float PRE_IMAGE_SCALE = 1.5f;
        public const float PRE_IMAGE_ALPHA = 0.5f; // レアな魂演出ＰＳＤより。

        /// <summary>
        /// The caption offsets are 100f, twice the image's 50f, and the caption's scale of 1.2f and
        /// alpha of 0.2f are lower than the image's 1.5f and 0.5f.
        /// </summary>
        public const float PRE_CAP_MOVE_DEG_FROM_BOTTOM = 100f;
        public const float PRE_CAP_MOVE_DEG_FROM_TOP = 100f;
        public const float PRE_CAP_MOVE_DEG_FROM_RIGHT = 100f;
        public const float PRE_CAP_MOVE_DEG_FROM_LEFT = 100f;
        public const float PRE_CAP_SCALE = 1.2f;
        public const float PRE_CAP_ALPHA = 0.2f; // 透け演出は多少見えづらい
        public const int PRE_CAP_BG_PADDING_WIDTH = 100;
        public const int PRE_CAP_BG_PADDING_HEIGHT = 20;

        /// <summary>
        /// The /// summary that opens at the end of this line documents the next constant, not this
        /// one, and the next two lines do the same for the constant after each.
        /// </summary>
        public const int INTERVAL_PRE_SHOW_NEXT_TITLE = 3; /// <summary>
        /// 次のシーン場面題目表示の直前のタイトル用
        /// </summary>
        public const int DURATION_PRE_NEXT_TITLE_SHOW_ALPA_ANIMATION = 1; /// <summary>
        /// 次のシーン場面題目表示の直前のタイトル用
        /// </summary>
        public const int DURATION_PRE_NEXT_TITLE_SHOW_MOVE_ANIMATION = 1; /// <summary>
        /// 次のシーン場面題目表示の直前のタイトル用
        /// </summary>
        public const int DURATION_PRE_NEXT_TITLE_DISAPPEAR_ALPA_ANIMATION = 1;
        /// <summary>
        /// Being a const false, any branch on this flag is fixed when the code is compiled;
        /// switching it means rebuilding the readers.
        /// </summary>
        public const bool TIPEWRITER_TEXT_FLAG = false;
    }
}

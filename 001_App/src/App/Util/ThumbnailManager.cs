using System;
using System.Collections;
using UnityEngine;

namespace App.Util
{
    /// <summary>
    /// 画面を縮小したサムネイルを端末に書き出す
    /// </summary>
    public class ThumbnailManager
    {
        private const int WIDTH = 160;
        private const int HEIGHT = 284;

        /// <summary>
        /// camera が null なら画面をそのまま撮る（フレームの描画後に呼ぶこと）
        /// </summary>
        public IEnumerator Write(CommonEnum.Category category, int id, Camera camera, Action onComplete)
        {
            Texture2D texture = (camera != null)
                ? FileManager.TextureManager.CreatePreviewTexture(camera)
                : FileManager.TextureManager.CreateScreenCaptureTexture();
            FileManager.TextureManager.TextureChengeScale(texture, WIDTH, HEIGHT);

            var writeFile = new FileManager.WriteFile(Application.persistentDataPath + "/Thumbnail/" + category + "/", id + ".png", texture.EncodeToPNG(), onComplete);
            yield return SyGlobal.BeginCoroutine(writeFile.Write(), false);
        }
    }
}

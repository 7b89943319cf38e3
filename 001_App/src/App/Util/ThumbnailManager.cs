/*
 * Takes a camera view or the whole screen, shrinks it to 160x284 and writes it as a PNG named by
 * id under a folder for each category in persistent data. ReadRooms connects a cache so that it
 * reads those room files back. Write and Read build the path with the same Folder, so a room
 * thumbnail written under Thumbnail_Room is the file Read looks for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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

            // The category becomes the folder and the id the file name, so room 7 is written as
            // Thumbnail/Thumbnail_Room/7.png.
            var writeFile = new FileManager.WriteFile(Folder(category), id + ".png", texture.EncodeToPNG(), onComplete);
            yield return SyGlobal.BeginCoroutine(writeFile.Write(), false);
        }

        /// <summary>
        /// 部屋のサムネイルのキャッシュは Write が書いたファイルを読む（Load_Unit は対象の部屋、Load_All は自分の部屋すべて）。
        /// 読めなかった部屋は Failed になる
        /// </summary>
        public void ReadRooms(CacheManager.Cache<int, Texture2D> cache)
        {
            cache.SetAction(CacheManager.ActionType.Load_Unit, args => Read(cache, args.Get<CommonEnum.KeyType, List<int>>(CommonEnum.KeyType.Target)));
            // Load_All takes its ids from the cached own user's rooms, not from the cache's
            // arguments.
            cache.SetAction(CacheManager.ActionType.Load_All, args => Read(cache, Global.UserService.OwnUser.rooms.rooms.ConvertAll(room => room.id)));
        }

        private void Read(CacheManager.Cache<int, Texture2D> cache, List<int> ids)
        {
            foreach (int id in ids)
            {
                var file = new FileManager.LoadTexture2D(Folder(CommonEnum.Category.Thumbnail_Room) + id + ".png");
                // On success the texture is stored first and the id is then marked complete, in
                // that order.
                file.onComplete = () => { cache.Set(id, file.GetTexture()); cache.Complete(id); };
                file.onFailed = () => cache.Failed(id);
                // まだ書いていないサムネイルは読まずに失敗とする
                if (System.IO.File.Exists(file.path))
                {
                    file.Load();
                }
                else
                {
                    // Calls the failure handler directly, so a missing file ends in cache.Failed
                    // just as a failed load does.
                    file.onFailed();
                }
            }
        }

        private static string Folder(CommonEnum.Category category)
        {
            // The enum's name is used as the folder name.
            return Application.persistentDataPath + "/Thumbnail/" + category + "/";
        }
    }
}

/*
 * Provides file helpers that run as coroutines or plain calls: deleting a directory after clearing
 * ReadOnly attributes, checking directories with optional creation, loading a file into a
 * Texture2D, and writing bytes to a file. LoadTexture2D and WriteFile are request objects: the
 * caller fills in the paths and data, starts the work, and then reads the result from a Status
 * that starts as Empty and becomes Complete or Failed. Their optional callbacks fire after that
 * status is set. WriteFile relies on CheckPath to create its directory first, and several
 * operations hand RemoveReadonlyAttribute to SyGlobal.BeginCoroutine. TextureManager copies the
 * screen or a camera render into new textures.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;
using App.UnityWrap;

using Debug = App.UnityWrap.Debug;

namespace App.Util
{
    //裏でファイリング作業に使用できるマネージャー
    public class FileManager
    {

        /// <summary>
        /// ディレクトリとサブディレクトリをすべて削除
        /// </summary>
        /// <returns>The directory.</returns>
        /// <param name="targetPath">Target path.</param>
        public static IEnumerator DeleteDirectory(string targetPath)
        {
            // A missing directory ends the coroutine quietly, with nothing deleted.
            if (!Directory.Exists(targetPath))
            {
                yield break;
            }

            //ディレクトリ以下のすべてのファイル、ディレクトリの属性を削除
            DirectoryInfo targetDirectoryInfo = new DirectoryInfo(targetPath);

            // ReadOnly is cleared on the whole tree before the recursive Delete, because read-only
            // entries can make that Delete fail; all of RemoveReadonlyAttribute's work lies before
            // its single yield.
            SyGlobal.BeginCoroutine(RemoveReadonlyAttribute(targetDirectoryInfo));

            //ディレクトリを根こそぎ削除
            targetDirectoryInfo.Delete(true);
        }


        /// <summary>
        /// Does all its work before its only yield, so one step of the enumerator, whether by a
        /// coroutine runner or by MoveNext, is enough.
        /// </summary>
        public static IEnumerator RemoveReadonlyAttribute(FileInfo fileInfo)
        {
            //ReadOnly属性を削除する
            if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Assigning Normal clears every attribute on the file, not only ReadOnly.
                fileInfo.Attributes = FileAttributes.Normal;
            }
            yield break;
        }
        

        /// <summary>
        /// Clears ReadOnly on the directory, on its direct files and, through recursion, on every
        /// subdirectory beneath it.
        /// </summary>
        public static IEnumerator RemoveReadonlyAttribute(DirectoryInfo dirInfo)
        {
            //ReadOnly属性を削除する
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                dirInfo.Attributes = FileAttributes.Normal;
            }
            
            //ディレクトリ内のすべてのファイル、フォルダに対して実行
            foreach (FileInfo fi in dirInfo.GetFiles())
            {
                //ファイルのReadOnly属性を削除する
                if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fi.Attributes = FileAttributes.Normal;
                }
            }
            
            //ディレクトリで再帰処理する
            foreach (DirectoryInfo di in dirInfo.GetDirectories())
            {
                // The nested enumerator is stepped once by hand; since all its work comes before
                // its yield, this one MoveNext handles the whole subtree synchronously.
                RemoveReadonlyAttribute(di).MoveNext();
            }
            yield break;
        }
        

        /// <summary>
        /// Returns true only if every path exists or could be created. Without IsCreate, the first
        /// missing path returns false at once and onFailed is not called; onFailed fires only when
        /// creation throws. onComplete runs only on success, and an empty list returns true and
        /// calls it.
        /// </summary>
        public static bool CheckPath(string[] CheckPathList , bool IsCreate = false , Action onComplete = null , Action onFailed = null)
        {

            foreach (string path in CheckPathList)
            {

                if (!Directory.Exists(path))
                {

                    if (IsCreate)
                    {
                        try
                        {
                            Directory.CreateDirectory(path);
                            // A newly created directory also has its ReadOnly attribute cleared.
                            SyGlobal.BeginCoroutine(RemoveReadonlyAttribute(new DirectoryInfo(path)));
                        }catch(Exception e)
                        {
                            Debug.LogWarning(e.ToString());
                            if (onFailed != null)
                                onFailed();
                            // Stops at the first failure, so later paths in the list are neither
                            // checked nor created.
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            if (onComplete != null)
                onComplete();
            return true;


        }

        /// <summary>
        /// Loads a file's bytes into a Texture2D; call Load, or run LoadIEnumerator yourself, then
        /// check IsComplete or IsFailed before calling GetTexture.
        /// </summary>
        public class LoadTexture2D
        {
            private enum Status
            {

                Complete,
                Failed,
                Empty

            }


            Status status;
            Texture2D texture;
            public string path;
            public TextureFormat format;
            /// <summary>
            /// Only its width and height are read, as the size of the texture before LoadImage.
            /// </summary>
            public Rect rect;
            public int index;
            public Action onComplete;
            public Action onFailed;

            public LoadTexture2D(string path = "" , TextureFormat format = TextureFormat.ARGB32 , Rect rect = default(Rect) , int index = 0 , Action onComplete = null ,Action onFailed = null)
            {

                this.status = Status.Empty;
                this.texture = null;
                this.path = path;
                this.format = format;
                this.rect = rect;
                this.index = index;
                this.onComplete = onComplete;
                this.onFailed = onFailed;

            }


            public void Load()
            {

                SyGlobal.BeginCoroutine(LoadIEnumerator());


            }

            public IEnumerator LoadIEnumerator()
            {
                byte[] thumbnailData;
                try
                {
                    // Any failure to open or read, such as a missing path, is caught below, where
                    // the status becomes Failed before onFailed runs.
                    var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                    var binary = new BinaryReader(fileStream as Stream);
                    // The whole file is read in one call, with the stream length cast to int.
                    thumbnailData = binary.ReadBytes((int)binary.BaseStream.Length);
                    binary.Close();
                }catch (Exception e)
                {
                    Debug.LogWarning(e.ToString());
                    Failed();
                    if (onFailed != null)
                        onFailed();
                    yield break;
                }
                // The texture is built before the status becomes Complete, with or without a
                // callback.
                // LoadImage replaces the size with the image's own, so rect only sets the
                // initial allocation.
                texture = new Texture2D((int)rect.width, (int)rect.height , format , false);
                texture.LoadImage(thumbnailData);
                Complete();
                if (onComplete != null)
                {
                    onComplete();

                }

            }


            public Texture2D GetTexture()
            {

                // Null until a successful load.
                return (IsComplete()) ? texture : null;

            }


            public void Complete()
            {

                status = Status.Complete;

            }

            public void Failed()
            {

                status = Status.Failed;

            }

            public bool IsComplete()
            {

                return (status == Status.Complete) ? true : false;

            }

            public bool IsFailed()
            {

                return (status == Status.Failed) ? true : false;

            }

            public bool IsEmpty()
            {

                return (status == Status.Empty) ? true : false;

            }

        }


        /// <summary>
        /// Writes the date bytes to directory + name. The two are joined as they are, so directory
        /// needs its trailing separator: "a/" and "b.bin" give "a/b.bin".
        /// </summary>
        public class WriteFile
        {
            public enum Status
            {
                Complete,
                Failed,
                Empty
            }

            public Status status;
            public string directory;
            public string name;
            public byte[] date;
            public Action onComplete;
            public Action onFailed;

            public WriteFile(string directory = "" , string name = "" , byte[] date = default(byte[]) , Action onComplete = null , Action onFailed = null)
            {

                this.status = Status.Empty;
                this.directory = directory;
                this.name = name;
                this.date = date;
                this.onComplete = onComplete;
                this.onFailed = onFailed;
            }

            public IEnumerator Write()
            {
                string path = directory + name;
                string[] CheckPathList = new string[]{ directory};
                // CheckPath is called with IsCreate set to true, so a missing directory is created
                // first; if that fails, the coroutine ends with the status still Empty and neither
                // callback runs.
                if (CheckPath(CheckPathList , true))
                {

                    try
                    {
                        // WriteAllBytes creates the file, or overwrites it if it already exists.
                        File.WriteAllBytes(path, date);
                        // The new file's ReadOnly attribute is cleared as well.
                        SyGlobal.BeginCoroutine(RemoveReadonlyAttribute(new FileInfo(path)));
                    }catch (Exception e)
                    {
                        Debug.LogWarning(e.ToString());
                        Failed();
                        if (onFailed != null)
                            onFailed();

                        yield break;
                    }

                    // Complete is set before onComplete runs, so the callback sees IsComplete as
                    // true.
                    Complete();
                    if (onComplete != null)
                    {
                        if (onComplete != null)
                            onComplete();
                    }


                }

            }

            public void Complete()
            {

                status = Status.Complete;

            }

            public void Failed()
            {

                status = Status.Failed;

            }

            public bool IsComplete()
            {

                return (status == Status.Complete) ? true : false;

            }

            public bool IsFailed()
            {

                return (status == Status.Failed) ? true : false;

            }

            public bool IsEmpty()
            {

                return (status == Status.Empty) ? true : false;

            }


        }

        public static class TextureManager
        {



            /// <summary>
            /// ReadPixels copies from whatever render target is active at call time into the new
            /// screen-sized texture.
            /// </summary>
            public static Texture2D CreateScreenCaptureTexture()
            {

                Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
                texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
                texture.Apply();
                return texture;

            }

            public static Texture2D CreatePreviewTexture(Camera camera)
            {


                // The third argument is the depth buffer size in bits.
                var rt = new RenderTexture(Screen.width, Screen.height, 32);

                // The camera renders into rt; the texture below reads whatever rt holds
                // while active.
                var previousTarget = camera.targetTexture;
                camera.targetTexture = rt;
                camera.Render();
                // The camera's previous target is restored right after Render, so its normal
                // output is unaffected.
                camera.targetTexture = previousTarget;

                // ReadPixels reads from RenderTexture.active, so rt is made active for the copy
                // and reset to null afterwards.
                RenderTexture.active = rt;


                Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
                texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                texture.Apply();

                RenderTexture.active = null;
                // Release frees rt's GPU memory, while the returned texture keeps its own copy of
                // the pixels made by ReadPixels and Apply.
                rt.Release();
                return texture;


            }

            /// <summary>
            /// The texture object passed in is the one returned, after TextureScale.Bilinear has
            /// been applied to it.
            /// </summary>
            public static Texture2D TextureChengeScale(Texture2D texture  , int width , int height)
            {
                
                TextureScale.Bilinear(texture , width , height);

                return texture;

            }


        }






    }

}

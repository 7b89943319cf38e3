/*
 * Loads asset catalogs from the image domain and registers each listed asset with AssetDownloader.
 * Initialize starts four coroutines (avatar, zip, interior, raw). Each fetches a list file without
 * auth and turns every entry into an AssetDefinition keyed by its path. Each then adds one to the
 * shared mStat counter when its request ends, whether it succeeded or failed. IsInitialized turns
 * true once all four have stepped mStat from INIT to FINISH, so callers should check it before
 * relying on AssetDefinitions. InitializeAudio follows the same path, but Initialize does not
 * start it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sy.Util
{
		/// <summary>
		/// 에셋 번들을 관리하는 클래스
        /// 각 에셋의 url, version 정보는 별도 파일에 있다.
        /// 각 에셋의 url, version 정보는 초기화시 파일 요청을 통해 최신 정보 로딩.
		/// </summary>
		public class SyAssetBundle
		{
			/// <summary>
			/// The values count finished list requests rather than name stages: INIT is 0 and each
			/// finished request steps one value up, so four requests land on FINISH.
			/// </summary>
			public enum InitStat
			{
				INIT,
				INIT1,
				INIT2,
				INIT3,
				FINISH
			}

			/// <summary>
			/// The single shared instance, created lazily by GetInstance.
			/// </summary>
			protected static SyAssetBundle _instance;

			/// <summary>
			/// Incremented from the success and error callbacks of each list request, and compared
			/// against FINISH by IsInitialized.
			/// </summary>
			protected InitStat mStat = InitStat.INIT;

			protected SyAssetBundle ()
			{
			}

			/// <summary>
			/// Creates the instance on the first call and returns the same one afterwards; the
			/// protected constructor makes this the only way in from outside the class hierarchy.
			/// </summary>
			public static SyAssetBundle GetInstance ()
			{
				if (_instance == null) {
					_instance = new SyAssetBundle ();
				}

				return _instance;
			}

            /// <summary>
            /// Uses &gt;= rather than == so extra increments, for example from InitializeAudio also
            /// being run, still read as initialized.
            /// </summary>
            public bool IsInitialized { get { return mStat >= InitStat.FINISH; } }

            public void Initialize()
            {
                // Resetting to INIT before the coroutines start means IsInitialized reads false
                // until all four requests below have answered.
                mStat = InitStat.INIT;

                // The four requests run concurrently and may finish in any order; each adds
                // exactly one to mStat, so only the count matters, e.g. Zip, Raw, Avatar, Interior
                // finishing gives 1, 2, 3, 4 = FINISH.
                SyGlobal.BeginCoroutine(InitializeAvatar(), false);
                SyGlobal.BeginCoroutine(InitializeZip(), false);
                SyGlobal.BeginCoroutine(InitializeInterior(), false);
                SyGlobal.BeginCoroutine(InitializeRaw(), false);
            }
            /// <summary>
            /// AudioList.txt
            /// </summary>
            public IEnumerator InitializeAudio() {

                // The path is relative; the SyApi built below points at the image domain, where
                // the list file lives.
                string requestUrl = "/assetbundle/common/AudioList.txt";

                SyApi api = new SyApi(SyConfig.DomainImg);
                api.NeedAuth = false;//오출체크 스킵.
                api.SendOAuthHeader = false;//POST나 GET에 인증 변수를 안보낸다.

                // The coroutine waits on this request; the callbacks below do all the parsing and
                // counting.
                yield return api.Execute(requestUrl,
                (SyApiResult apiResult) =>
                {
                    if (apiResult.Result != null)
                    {

                        // Each element is read as a Hashtable with path, url, version and checksum
                        // keys, and optionally size.
                        ArrayList list = apiResult.Result["list"] as ArrayList;
                        foreach (System.Object obj in list)
                        {
                            Hashtable deviceInfo = obj as Hashtable;

                            string path = deviceInfo["path"].ToString();
                            // The version string is passed along with the base url, so the
                            // download url depends on the entry's version.
                            string url = SyApi.GetProductionResourceUrl(deviceInfo["url"].ToString(), deviceInfo["version"].ToString());
                            // int.Parse throws if version is not an integer string.
                            int version = int.Parse(deviceInfo["version"].ToString());
                            string checksum = deviceInfo["checksum"].ToString();
                            // Size stays 0 when the entry has no size key, and TryParse also
                            // leaves it 0 when the value is not a valid long.
                            long size = 0;
                            if (deviceInfo.ContainsKey("size"))
                            {
                                long.TryParse(deviceInfo["size"].ToString(), out size);
                            }

                            AssetDefinition ad = new AssetDefinition(path, url, version, checksum, size, AssetType.Audio);
                            // The asset's path is the key, so later lookups in AssetDownloader go
                            // by path.
                            AssetDownloader.Instance.AssetDefinitions.Add(path, ad);
                        }
                    }
                    // Counted even when Result is null and nothing was registered, so completion
                    // means the request returned, not that assets were found.
                    mStat++;
                },
                (SyApiError e) =>
                {
                    // A failed request still counts toward FINISH; otherwise IsInitialized would
                    // stay false after any error.
                    mStat++;
                });

            }
          /// <summary>
            /// RawList.txt
            /// </summary>
            public IEnumerator InitializeRaw() {

                string requestUrl = "/assetbundle/common/Raw/RawList.txt";

                SyApi api = new SyApi(SyConfig.DomainImg);
                api.NeedAuth = false;//오출체크 스킵.
                api.SendOAuthHeader = false;//POST나 GET에 인증 변수를 안보낸다.

                yield return api.Execute(requestUrl,
                (SyApiResult apiResult) =>
                {
                    if (apiResult.Result != null)
                    {

                        ArrayList list = apiResult.Result["list"] as ArrayList;
                        foreach (System.Object obj in list)
                        {
                            Hashtable deviceInfo = obj as Hashtable;

                            string path = deviceInfo["path"].ToString();
                            string url = SyApi.GetProductionResourceUrl(deviceInfo["url"].ToString(), deviceInfo["version"].ToString());
                            int version = int.Parse(deviceInfo["version"].ToString());
                            string checksum = deviceInfo["checksum"].ToString();
                            // Unlike the other lists, the size field is never read here, so every
                            // raw asset is registered with size 0.
                            long size = 0;
                            
                            // Raw entries get the Raw type; the avatar, zip and interior lists all
                            // use Zip.
                            AssetType type = AssetType.Raw;

                            AssetDefinition ad = new AssetDefinition(path, url, version, checksum, size, type);
                            AssetDownloader.Instance.AssetDefinitions.Add(path, ad);
                        }
                    }
                    mStat++;
                },
                (SyApiError e) =>
                {
                    mStat++;
                });

            }


            /// <summary>
            /// AvatarList.txt을 이용해서 AssetDefinitions 초기화
            /// </summary>
            public IEnumerator InitializeAvatar()
            {
                // Avatar assets are registered below with the Zip type, the same as the zip and
                // interior lists.
                string requestUrl = "/assetbundle/common/Avatar/AvatarList.txt";

                SyApi api = new SyApi(SyConfig.DomainImg);
                api.NeedAuth = false;//오출체크 스킵.
                api.SendOAuthHeader = false;//POST나 GET에 인증 변수를 안보낸다.

                yield return api.Execute(requestUrl,
                (SyApiResult apiResult) =>
                {
                    if (apiResult.Result != null)
                    {

                        ArrayList list = apiResult.Result["list"] as ArrayList;
                        foreach (System.Object obj in list)
                        {
                            Hashtable deviceInfo = obj as Hashtable;

                            string path = deviceInfo["path"].ToString();
                            string url = SyApi.GetProductionResourceUrl(deviceInfo["url"].ToString(), deviceInfo["version"].ToString());
                            int version = int.Parse(deviceInfo["version"].ToString());
                            string checksum = deviceInfo["checksum"].ToString();
                            long size = 0;
                            if (deviceInfo.ContainsKey("size"))
                            {
                                long.TryParse(deviceInfo["size"].ToString(), out size);
                            }

                            AssetType type = AssetType.Zip;

                            AssetDefinition ad = new AssetDefinition(path, url, version, checksum, size, type);
                            AssetDownloader.Instance.AssetDefinitions.Add(path, ad);
                        }
                    }
                    mStat++;
                },
                (SyApiError e) =>
                {
                    mStat++;
                });
            }

            /// <summary>
            /// ZipList.txt
            /// </summary>
            /// <returns></returns>
            public IEnumerator InitializeZip()
            {
                // The parsing matches the avatar list; only the request path differs.
                string requestUrl = "/assetbundle/common/ZipList.txt";

                SyApi api = new SyApi(SyConfig.DomainImg);
                api.NeedAuth = false;//오출체크 스킵.
                api.SendOAuthHeader = false;//POST나 GET에 인증 변수를 안보낸다.

                yield return api.Execute(requestUrl,
                (SyApiResult apiResult) =>
                {
                    if (apiResult.Result != null)
                    {

                        ArrayList list = apiResult.Result["list"] as ArrayList;
                        foreach (System.Object obj in list)
                        {
                            Hashtable deviceInfo = obj as Hashtable;

                            string path = deviceInfo["path"].ToString();
                            string url = SyApi.GetProductionResourceUrl(deviceInfo["url"].ToString(), deviceInfo["version"].ToString());
                            int version = int.Parse(deviceInfo["version"].ToString());
                            string checksum = deviceInfo["checksum"].ToString();
                            long size = 0;
                            if (deviceInfo.ContainsKey("size"))
                            {
                                long.TryParse(deviceInfo["size"].ToString(), out size);
                            }

                            AssetType type = AssetType.Zip;

                            AssetDefinition ad = new AssetDefinition(path, url, version, checksum, size, type);
                            AssetDownloader.Instance.AssetDefinitions.Add(path, ad);
                        }
                    }
                    mStat++;
                },
                (SyApiError e) =>
                {
                    mStat++;
                });
            }

            /// <summary>
            /// InteriorList.txt
            /// </summary>
            /// <returns></returns>
            public IEnumerator InitializeInterior()
            {
                // The parsing and Zip type match the avatar and zip lists; only the request path
                // differs.
                string requestUrl = "/assetbundle/common/Interior/InteriorList.txt";

                SyApi api = new SyApi(SyConfig.DomainImg);
                api.NeedAuth = false;//오출체크 스킵.
                api.SendOAuthHeader = false;//POST나 GET에 인증 변수를 안보낸다.

                yield return api.Execute(requestUrl,
                (SyApiResult apiResult) =>
                {
                    if (apiResult.Result != null)
                    {

                        ArrayList list = apiResult.Result["list"] as ArrayList;
                        foreach (System.Object obj in list)
                        {
                            Hashtable deviceInfo = obj as Hashtable;

                            string path = deviceInfo["path"].ToString();
                            string url = SyApi.GetProductionResourceUrl(deviceInfo["url"].ToString(), deviceInfo["version"].ToString());
                            int version = int.Parse(deviceInfo["version"].ToString());
                            string checksum = deviceInfo["checksum"].ToString();
                            long size = 0;
                            if (deviceInfo.ContainsKey("size"))
                            {
                                long.TryParse(deviceInfo["size"].ToString(), out size);
                            }

                            AssetType type = AssetType.Zip;

                            AssetDefinition ad = new AssetDefinition(path, url, version, checksum, size, type);
                            AssetDownloader.Instance.AssetDefinitions.Add(path, ad);
                        }
                    }
                    // This is one of the four increments that Initialize needs before
                    // IsInitialized turns true.
                    mStat++;
                },
                (SyApiError e) =>
                {
                    mStat++;
                });
            }

		}
}

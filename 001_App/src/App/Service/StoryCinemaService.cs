/*
 * Loads cinema scripts, reports watched movies to the server and fetches the library of watched
 * movies, then answers from that library whether a given movie was watched. isWatchMovie and its
 * chapter opening and ending wrappers read the last RequestLibrary result, so they return false
 * until a library is loaded. The story id and movie type constants identify chapter opening and
 * ending movies. _isWatchEnd is a flag that callers set once a movie finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using App.Model;
using App.Model.StoryCinema;

namespace App.Service
{
	/// <summary>
	/// JSに基づく冒険映画サービス
	/// </summary>
	public class StoryCinemaService : ServiceBase
	{
		//---

		// 映画タイプがストーリー
		public const string CINEMA_TYPE_STORY = "story";
		// 映画タイプがチュートリアル
		public const string CINEMA_TYPE_TUTORIAL = "tutorial";
		// 映画タイプがレコメンド
		public const string CINEMA_TYPE_RECOMMEND = "recommend";

		//---
		public const int  CHAPTER_OP_STORY_ID  = 0;
		/// <summary>
		/// Story id used for chapter ending lookups; the opening lookups use 0.
		/// </summary>
		public const int  CHAPTER_ED_STORY_ID  = 6;
		public const string CHAPTER_OP_MOVIE_TYPE = "CHAPTER_OP";
		public const string CHAPTER_ED_MOVIE_TYPE = "CHAPTER_ED";
		public const string STORY_OP_MOVIE_TYPE = "STORY_OP";
		public const string  STORY_ED_MOVIE_TYPE = "STORY_ED";

		//---
		// データ送信用オリジナルレスポンス
		public class CinemaScriptResponse
		{
			public List<Model.StoryCinema.Event.CinemaStory> list;
			public int error;

			/// <summary>
			/// Returns early on a null list and otherwise does nothing.
			/// </summary>
			public void DebugPrint()
			{
				if (list == null)
				{
					return;
				}
			}
		}
		
		public class CinemaSettlementResponse
		{
			public int error;
		}
		
		public class CinemaLibraryResponse
		{
			public List<CinemaLibrary> list;
			public int error;
			
			/// <summary>
			/// Returns true at the first entry with equal story_id and type and a cinema_type equal
			/// after ToLower on both sides, so "Story" matches "story"; the list and each entry's
			/// cinema_type must be non-null.
			/// </summary>
			public bool isWatchMovie(int chapter_id, int story_id, string movie_type, string cinema_type="story")
			{
				bool ret = false;
				foreach(CinemaLibrary library in list)
				{
					if(library.story_id == story_id 
					   && library.type == movie_type
					   && (cinema_type.ToLower() == library.cinema_type.ToLower()))
					{
						ret = true;
						break;
					}
				}
				
				return ret;
			}
		}

		//---

		protected CinemaScriptResponse         cinemaScriptResponse;
		protected CinemaSettlementResponse     cinemaSettlementResponse;
		protected CinemaLibraryResponse        cinemaLibraryResponse;

		//---

		private bool _isWatchEnd = false;

		//---

		public StoryCinemaService()
		{
		}

		/// <summary>
		/// 冒険映画が終了した場合はコールすること
		/// </summary>
		public void SetWatchEndTrue()
		{
			// Nothing in this class sets the flag back to false.
			_isWatchEnd = true;
		}

		/// <summary>
		/// 冒険映画が終了だったかどうか取得する
		/// </summary>
		/// <returns>true:終了</returns>
		public bool IsWatchEnd()
		{
			return _isWatchEnd;
		}

		/// <summary>
		/// 章OPムービーを見たかどうか
		/// </summary>
		public bool isWatchChapterOpeningMovie(int chapter_id)
		{
			// Chapter openings are looked up as story id 0, type CHAPTER_OP, cinema type story.
			return isWatchMovie(chapter_id, StoryCinemaService.CHAPTER_OP_STORY_ID, StoryCinemaService.CHAPTER_OP_MOVIE_TYPE, StoryCinemaService.CINEMA_TYPE_STORY);
		}

		// 対象のstory_idが、最終章かどうか判定する
		public bool isLastStory(int story_id)
		{
			// Only story_id 5 counts as the last story.
			if(story_id == 5)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 章ED
		/// </summary>
		public bool isWatchChapterEndingMovie(int chapter_id)
		{
			// Chapter endings are looked up as story id 6, type CHAPTER_ED, cinema type story.
			return isWatchMovie(chapter_id, StoryCinemaService.CHAPTER_ED_STORY_ID, StoryCinemaService.CHAPTER_ED_MOVIE_TYPE, StoryCinemaService.CINEMA_TYPE_STORY);
		}

		//---

		public CinemaScriptResponse CinemaScript { get { return cinemaScriptResponse; }}

		/// <summary>
		/// Null until RequestLibrary has stored a response.
		/// </summary>
		public List<CinemaLibrary> getCinemaLibrary()
		{
			if (cinemaLibraryResponse == null)
			{
				return null;
			}
			else
			{
				return cinemaLibraryResponse.list;
			}
		}
		
		/// <summary>
		/// 指定されたムービーを見たかどうか
		/// </summary>
		public bool isWatchMovie(int chapter_id, int story_id, string movie_type, string cinema_type="story")
		{
			// Without a loaded library every movie counts as unwatched.
			if(cinemaLibraryResponse == null)
			{
				return false;
			}
			
			return cinemaLibraryResponse.isWatchMovie(chapter_id, story_id, movie_type, cinema_type);
		}

		/// <summary>
		/// 指定されたムービー情報を取得する
		/// </summary>
		public IEnumerator RequestLoad(string cinema_type, int chapter_id, int story_id, string movie_type)
		{
			var url = string.Format("{0}?cinema_type={1}&chapter_id={2}&story_id={3}&movie_type={4}", ServerConfig.cinemaLoadUrl, cinema_type, chapter_id, story_id, movie_type);
			var client = new HttpClient();
			yield return client.Execute(url);

			// Stored even when null, replacing any earlier script.
			cinemaScriptResponse =  client.GetResult<CinemaScriptResponse>();
		}

		/// <summary>
		/// 指定されたムービーが見終わったことをサーバに通知する
		/// </summary>
		public IEnumerator RequestShow(string cinema_type, int chapter_id, int story_id, string movie_type)
		{
			var url = string.Format("{0}?cinema_type={1}&chapter_id={2}&story_id={3}&movie_type={4}", ServerConfig.cinemaShowUrl, cinema_type, chapter_id, story_id, movie_type);
			var client = new HttpClient();
			// The response is not read.
			yield return client.Execute(url);
		}
		
		/// <summary>
		/// 見たムービー一覧を取得する
		/// </summary>
		public IEnumerator RequestLibrary(string cinemaType, int chapter_id)
		{
			var url = string.Format("{0}?{1}={2}&{3}={4}", ServerConfig.cinemaLibraryUrl, "cinema_type", cinemaType, "chapter_id", chapter_id);
			var client = new HttpClient();
			yield return client.Execute(url);
			
			// Replaces the library; a null result makes isWatchMovie return false again.
			cinemaLibraryResponse =  client.GetResult<CinemaLibraryResponse>();
			yield break;
		}
	}
}

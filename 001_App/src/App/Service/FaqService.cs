/*
 * Fetches FAQ entries from the server and caches them in three collections: top-level entries,
 * child lists keyed by parent id, and every seen entry keyed by its own id. Each request coroutine
 * returns at once when its cache already holds the answer, so repeated calls cost no network
 * traffic. AddFaq keeps the id map free of duplicates. One shared instance is exposed through the
 * static instance field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model;

namespace App.Service
{
    public class FaqService : ServiceBase
    {
        public const int PARENT_FAQ_ID = 80000;   // FAQトップ
        public const int TEMS_OF_USE = 85000;   // 利用規約
        public const int PRIVACY_POLICY = 86000;   // プライバシーポリシー
        public const int INQUIRY_ID = 90000;   // 問い合わせ
        public static FaqService instance = new FaqService();
        protected Dictionary<int, Faq> faqList = new Dictionary<int,Faq>();
        public Dictionary<int, Faq> FaqList
        {
            get { return faqList; }
        }

        protected List<Faq> topList = new List<Faq>();
        public List<Faq> TopList
        {
            get { return topList; }
        }

        protected Dictionary<int, List<Faq>> childList = new Dictionary<int, List<Faq>>();
        public Dictionary<int, List<Faq>> ChildList
        {
            get { return childList; }
        }

        protected class ResponseList
        {
            public Faq[] list;
        }

        public IEnumerator RequestTop()
        {
            // A non-empty top list means it was already loaded, but a reply with no entries leaves
            // it empty, so the next call asks again.
            if (topList.Count != 0) yield break;
            
            string url = ServerConfig.ServerApiUrl + "/faq/top";
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseList response = client.GetResult<ResponseList>();
            if (response == null) yield break;
            foreach (Faq faq in response.list) {
                topList.Add(faq);
                AddFaq(faq);
            }
        }

        public IEnumerator RequestChildren(int parent)
        {
            // A parent whose reply had zero children is still stored with an empty list, so it is
            // not fetched again.
            if (childList.ContainsKey(parent)) yield break;

            string url = ServerConfig.ServerApiUrl + "/faq/children?parent=" + parent.ToString();
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseList response = client.GetResult<ResponseList>();
            if (response == null) yield break;
            List<Faq> list = new List<Faq>();
            foreach (Faq faq in response.list)
            {
                AddFaq(faq);
                list.Add(faq);
            }
            childList.Add(parent, list);
        }

        protected class ResponseDetail
        {
            public Faq faq;
        }

        public IEnumerator RequestDetail(int id)
        {
            if (faqList.ContainsKey(id)) yield break;

            string url = ServerConfig.ServerApiUrl + "/faq/detail?id=" + id.ToString();
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseDetail response = client.GetResult<ResponseDetail>();
            AddFaq(response.faq);
        }

        protected void AddFaq(Faq faq)
        {
            // The first copy wins: an id already present keeps its earlier object, so later
            // replies for the same id do not replace it.
            if (faqList.ContainsKey(faq.id)) return;

            faqList.Add(faq.id, faq);
        }
    }
}

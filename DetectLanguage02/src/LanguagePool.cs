/*
 * Collects detection results and keeps them ordered by descending confidence, so the selection
 * methods return the most confident entry that passes their test.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DetectLanguage02
{
    public class LanguagePool
    {
        private List<DetectLanguageResult> _pool;

        public LanguagePool()
        {
            _pool = new List<DetectLanguageResult>();
        }
        public void Add(DetectLanguageResult Result)
        {
            _pool.Add(Result);
            // Re-sorts after every add, and ties keep insertion order. A list obtained from
            // Results before this call gets the new item appended unsorted, while later calls
            // return the new sorted list.
            _pool = new List<DetectLanguageResult>(_pool.OrderByDescending(e => e.Confidence));
        }

        public int Count
        {
            get { return _pool.Count; }
        }

        public int UnknownCount
        {
            get
            {
                return _pool.Count(e => e.Lang == "xxx");
            }
        }

        public List<DetectLanguageResult> Results
        {
            get { return _pool; }
        }
        public DetectLanguageResult GetReliableResult()
        {
            if ( _pool.Count(e => e.IsReliable) > 0)
                return _pool.First(e => e.IsReliable);
            else
                return null;
         }

        /// <summary>
        /// A reliable result wins whatever its confidence. Otherwise the first result at or above
        /// MinScore is returned, so 45 passes the default 30 and 25 does not. It returns null if
        /// neither exists, including when the pool is empty.
        /// </summary>
        public DetectLanguageResult GetBestResult(double MinScore = 30)
        {
            DetectLanguageResult t = GetReliableResult();

            if (t != null)
                return t;
            
            else if (_pool.Count(e => e.Confidence >= MinScore) > 0)
                return _pool.First(e => e.Confidence >= MinScore);
            else
                return null;
         }
    }
}

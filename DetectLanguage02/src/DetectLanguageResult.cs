/*
 * Holds one detection read from the service's JSON: a language code, a reliability flag and a
 * confidence.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DetectLanguage02
{
    public class DetectLanguageResult
    {
        private string _Lang;

        private bool _IsReliable;

        private double _Confidence;
        public DetectLanguageResult(JToken Result)
        {
            // A missing field throws here, and Detect catches that and returns null.
            Lang = Result["language"].ToString();
            IsReliable = Convert.ToBoolean(Result["isReliable"].ToString());
            // Scales confidence by 100, so 0.85 becomes 85; LanguagePool's default threshold of 30
            // is on this scale.
            Confidence = Convert.ToDouble(Result["confidence"].ToString()) * 100;
        }

        public string Lang
        {
            get { return _Lang; }
            set
            {
                _Lang = value;
            }
        }
        
        public bool IsReliable
        {
            get { return _IsReliable; }
            set
            {
                _IsReliable = value;
            }
        }

        public double Confidence
        {
            get { return _Confidence; }
            set
            {
                _Confidence = value;
            }
        }
    }
}

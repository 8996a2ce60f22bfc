using System;
using System.Collections.Generic;

namespace SQLite
{
    /// <summary>
    /// Represents the result of a call to 
    /// <see cref="SQLiteConnection.CreateTables"/>
    /// </summary>
    public class CreateTablesResult
    {
        /// <summary>
        /// Table creation results. Each pair has table type 
        /// as key, and a value representing  the <see cref="CreateTableResult"/>
        /// </summary>
        public Dictionary<Type, int> Results
        {
            get;
            private set;
        }
        /// <summary>
        /// Internal, so only this library builds results; callers get them already filled in.
        /// </summary>
        internal CreateTablesResult()
        {
            // Starts empty, so creating no tables gives an empty dictionary rather than null.
            Results = new Dictionary<Type, int>();
        }
    }
}

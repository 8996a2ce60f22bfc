/*
 * Supplies an IMetaData that carries no data. It reports the identifier "Empty", has no control
 * and no loaded movie, and gives a fixed size of 400 by 400. Its load, reload and save methods do
 * nothing.
 */
using System;
using System.Windows.Controls;

namespace GarmeVia
{
    public class EmptyMetaData : IMetaData, IEquatable<IMetaData>
    {
        public EmptyMetaData()
        {
            // An empty handler is attached so the event starts non-null and can be raised without
            // a null check.
            OnMovieInfoUpdated += delegate { };
        }

        public string Identifier
        {
            get
            {
                return "Empty";
            }
        }

        public UserControl Control
        {
            get
            {
                return null;
            }
        }

        public string LoadedMovie
        {
            get
            {
                return null;
            }
        }

        public double Width
        {
            get
            {
                return 400;
            }
        }

        public double Height
        {
            get
            {
                return 400;
            }
        }

        public void LoadMovie(string MovieCode)
        {
        }

        public void ReloadMovie()
        {
        }

        public void Save()
        {
        }

        public event CallEventHandler OnMovieInfoUpdated;

        /// <summary>
        /// Two metadata objects count as equal when their Identifier strings match.
        /// </summary>
        public bool Equals(IMetaData data)
        {
            return Identifier == data.Identifier;
        }
    }
}

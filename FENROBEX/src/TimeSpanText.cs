using System;
using System.Linq;
using System.Windows.Controls;
using System.Threading;
using System.Timers;

namespace FENROBEX
{
    /// <summary>
    /// One toast text with its own lifetime timer; Index identifies it in the container queue.
    /// </summary>
    public class TimeSpanText : IComparable
    {
        /// <summary>
        /// Delegate method OnExpired is triggered when toast is expired
        /// </summary>
        /// <param name="sender">Sender object</param>
        public delegate void ExpiredHandler(object sender);

        /// <summary>
        /// Toast has expired. This is used by the container (Control_Toast)
        /// </summary>
        public event ExpiredHandler OnExpire;

        /// <summary>
        /// Textbox that contain the text and is added in the toast container's panel
        /// </summary>
        private TextBlock _txt;

        /// <summary>
        /// The initial time
        /// </summary>
        private TimeSpan _time;
        
        /// <summary>
        /// Max life of this toast
        /// </summary>
        private double _milliseconds;

        /// <summary>
        /// Timer that controls the toast's life
        /// </summary>
        private System.Timers.Timer _t;

        private int _index;
        
        /// <summary>
        /// Constructor. Create an instance of TimeSpanText
        /// </summary>
        /// <param name="TextElement">TextBox of the text</param>
        /// <param name="MinMilliseconds">Max life</param>
        public TimeSpanText(TextBlock TextElement, double MinMilliseconds, int num)
        {
            _txt = TextElement;
            _time = DateTime.Now.TimeOfDay;
            _milliseconds = MinMilliseconds;
            _index = num;
            // An empty handler is attached, so OnExpire can be raised without a null check when no
            // one subscribes.
            OnExpire += new ExpiredHandler(delegate { });
        }

        /// <summary>
        /// Start the timer
        /// </summary>
        public void Start()
        {
            // The start time is reset here, so the lifetime counts from Start, not from
            // construction.
            _time = DateTime.Now.TimeOfDay;
            _t = new System.Timers.Timer(_milliseconds);
            // AutoReset false fires Elapsed once; each toast expires a single time.
            _t.AutoReset = false;
            _t.Elapsed += new ElapsedEventHandler(Expired);
            _t.Start();

            
        }
        
        /// <summary>
        /// Gets TextBox field containing the text to show
        /// </summary>
        public TextBlock TextElem
        {
            get
            {
                return _txt;
            }
          
        }

       
        /// <summary>
        /// Gets the initial time
        /// </summary>
        public TimeSpan Time
        {
            get 
            {
                return _time; 
            }
        }


        /// <summary>
        /// Check whether is expired or not
        /// </summary>
        /// <returns>Retun <seealso cref="System.Boolean"/> - Returns True if is Expired</returns>
        public bool IsExpired()
        {
            TimeSpan time = DateTime.Now.TimeOfDay;
           
            // Uses time of day only, so across midnight a day is added back. For example, start
            // at 23:59:59.000 and check at 00:00:01.000 gives 2000 ms.
            double value = time.TotalMilliseconds - _time.TotalMilliseconds;
            if (value < 0) value += TimeSpan.FromDays(1).TotalMilliseconds;
            
            if (value >= _milliseconds) return true;
            return false;

        }

        /// <summary>
        /// gets the index from the toast
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
        }


        /// <summary>
        /// Compare the text. See <seealso cref="System.IComparable"/>
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Returns int showing if is equal or not <seealso cref="System.Int32"/></returns>
        public int CompareTo(object obj)
        {
            TimeSpanText other = obj as TimeSpanText;
            // Orders by text only; comparing with a non TimeSpanText object makes other null and
            // throws.
            return _txt.Text.CompareTo(other.TextElem.Text);


        }

        
        /// <summary>
        /// Triggered by the timer. If is expired trigger the OnExpired
        /// </summary>
        /// <param name="sender"><seealso cref="System.Object"/></param>
        /// <param name="e"><seealso cref="System.Timers.ElapsedEventArgs"/></param>
        private void Expired(object sender, ElapsedEventArgs e)
        {
            // Raised on the timer thread, not the UI thread.
            OnExpire(this);
        }


    }
}

/*
 * Shows up to maxNum notification lines stacked at the bottom of a panel. Add builds a styled
 * TextBlock, wraps it in a TimeSpanText that uses the FenroBexToastDuration variable as its
 * lifetime, and enqueues it, dropping the oldest entry when the queue is full. It then rebuilds
 * the panel and starts the timer. When a timer fires, OnExpire removes the head of the queue and
 * rebuilds the panel again. The queue is created on Loaded, so Add relies on the control having
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using GarmeVia;

namespace FENROBEX
{
    /// <summary>
    /// Control that shows notification messages
    /// </summary>
    public partial class Control_Toasts : UserControl
    {
        /// <summary>
        /// The display cap, 10 by default, which SetMaxElems can change.
        /// </summary>
        private int maxNum;
        /// <summary>
        /// Counter that gives each toast its Index. It is reset to 0 whenever the control loads.
        /// </summary>
        private int num;
        

        /// <summary>
        /// Constructor. Initialize toast
        /// </summary>
        public Control_Toasts()
        {
            InitializeComponent();
            INI();
        }

        private void INI()
        {
            // Seeds a 2000 ms default only if the variable is absent. Add reads it on every call,
            // so later changes apply to later toasts.
            if (!GlobalVars.TheHost.SystemVars.VarExist("FenroBexToastDuration")) GlobalVars.TheHost.SystemVars.SetVar("FenroBexToastDuration","2000");
            _panel.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            maxNum = 10;
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A new queue is created on each load, which replaces any toasts still queued.
            _fifo =  new Queue<TimeSpanText>();
            num = 0;

        }
        private Queue<TimeSpanText> _fifo;

        private void  Refresh()
        {
            // Timers expire on a thread pool thread, so the panel is rebuilt through the
            // Dispatcher, and the queue is only touched under its lock.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
                                           delegate
                                           {
                                               // The whole panel is rebuilt from the queue each
                                               // time, oldest toast first.
                                               _panel.Children.Clear();
                                               lock (_fifo)
                                                   foreach (TimeSpanText txt in _fifo)
                                                       _panel.Children.Add(txt.TextElem);
                                           }
                                        )
                                    );
            }
        public void Add(string text)
        {
            num++;
            // When the counter reaches int.MaxValue it is set to 0, so that value is never used as
            // an Index.
            if (num == int.MaxValue) num = 0; 
            TextBlock textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.Height = 23;
            textBlock.IsHitTestVisible = false;
            textBlock.VerticalAlignment = VerticalAlignment.Bottom;
            textBlock.ApplyStyle("0101125");
            TimeSpanText txt = new TimeSpanText(textBlock, GlobalVars.TheHost.SystemVars.GetVar("FenroBexToastDuration").ToDouble(), num);
            txt.OnExpire += new TimeSpanText.ExpiredHandler(OnExpire);
            lock (_fifo)
            {
                // An evicted toast's timer keeps running. When it fires, its Index is no longer
                // queued, so OnExpire removes nothing.
                if(_fifo.Count == maxNum) _fifo.Dequeue();
                _fifo.Enqueue(txt);
            }
            Refresh();
            // The timer starts only after the toast is queued, so its expiry always finds it in
            // the queue.
            txt.Start();
        }

        private void OnExpire(object sender)
        {
            TimeSpanText txt = sender as TimeSpanText;
            lock (_fifo)
            {
                // If the expiring toast's Index is still queued, the head of the queue is dequeued
                // and the panel redrawn. If not, nothing happens.
                if (_fifo.Count(z => z.Index == txt.Index) > 0)
                {
                    _fifo.Dequeue();
                    Refresh();
                }
            }
            
        }
        /// <summary>
        /// Set maximum display elements a single time
        /// </summary>
        /// <param name="value">int value for max elements</param>
        public void SetMaxElems(int value)
        {
            // The new cap is first checked on the next Add.
            maxNum = value;
        }
    }
}

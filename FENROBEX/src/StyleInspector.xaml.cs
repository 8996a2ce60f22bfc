/*
 * Records each style call the host reports, one row per call, and shows details of the selected
 * row. Calls arrive through Called, which queues each row onto the window's dispatcher. Selecting
 * a row shows the element's type, its ID, the chain of its parent types and, for content controls,
 * its content text.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using GarmeVia;

namespace FENROBEX
{
    /// <summary>
    /// Interaction logic for StyleInspector.xaml
    /// </summary>
    public partial class StyleInspector : Window
    {
        public class MyInfo : IEquatable<MyInfo>
        {
            int index;
            FrameworkElement elem;
            string elementid;
            Type elementtype;

            public int Index
            {
                get { return index; }
                set { index = value; }
            }

            public FrameworkElement Elem
            {
                get { return elem; }
                set { elem = value; }
            }

            public string ElementID
            {
                get { return elementid; }
                set { elementid = value; }
            }

            public Type ElementType
            {
                get { return elementtype; }
                set { elementtype = value; }
            }


            /// <summary>
            /// Two entries are equal when their Index values match; other fields are ignored.
            /// </summary>
            public bool Equals(MyInfo info)
            {
                return info.Index == this.Index;
            }
        }

        ObservableCollection<MyInfo> _calls;

        public StyleInspector()
        {
            InitializeComponent();

            _calls = new ObservableCollection<MyInfo>();

            _listView.ItemsSource = _calls;
            _listView.SelectionChanged += OnSelectionChanged;
            _calls.CollectionChanged += OnCollectionChanged;
        }

        public void Set(IHost HOST)
        {
            HOST.OnStyleCalled += Called;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = _listView.SelectedIndex;
            if (index == -1) return;
            _txt_Element.Text = _calls[index].ElementType.FullName;
            _txt_Style.Text = _calls[index].ElementID;

            SetElem(_calls[index]);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Scrolls to the last row after any change, so the newest call stays visible; an empty
            // list is skipped.
            if (_listView.Items.Count < 1) return;
            int index = _listView.Items.Count - 1;
            _listView.ScrollIntoView(_listView.Items[index]);
        }

        private void Called(object sender, ElementInfo e)
        {
            // BeginInvoke queues the add on the dispatcher, so _calls changes on the UI thread
            // whatever thread raised the event.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
            {
                // Index is 1-based: with three rows already, the new row gets 4. The element must
                // be a FrameworkElement or the cast throws.
                MyInfo info = new MyInfo()
                {
                    Elem = (FrameworkElement)e.Element,
                    Index = _calls.Count + 1,
                    ElementID = e.ElementID,
                    ElementType = e.ElementType
                };

                _calls.Add(info);
            }));
        }

        void SetElem(MyInfo info)
        {
            SetParents(info.Elem);
            // Non-content elements give null here, so SetContent throws and the text is cleared; a
            // null Content is handled the same way.
            try { SetContent(info.Elem as ContentControl); }
            catch { _txtcontent.Text = ""; }
        }

        void SetParents(FrameworkElement e)
        {
            _listBox.Items.Clear();
            // Lists the element's own type, then each logical parent's; a Button in a StackPanel
            // in a Window gives three names. A null or non-FrameworkElement parent makes n null,
            // so the next GetType throws and the catch ends the loop.
            FrameworkElement n = e;
            do
            {
                try
                {
                    _listBox.Items.Add(n.GetType().FullName);
                    n = n.Parent as FrameworkElement;
                }
                catch { break; }
            } while (true);
        }

        void SetContent(ContentControl e)
        {
            _txtcontent.Text = e.Content.ToString();
        }
    }
}

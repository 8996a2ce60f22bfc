using System.Windows.Controls;

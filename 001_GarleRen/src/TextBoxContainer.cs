/*
 * Accumulates text passed to AddText and shows it in a WPF TextBox through a one-way binding on
 * Content, with PropertyChanged telling the binding to refresh.
 */
using System.Windows.Data;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;

namespace GarleRen
{
    public class TextBoxContainer : PrinoBex.ITextContainer, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        string m_Content;
        public string Content
        {
            get { return m_Content; }
        }

        TextBox m_txtBox;
        public TextBoxContainer(TextBox _txtBox)
        {                     
            m_txtBox = _txtBox;        
            // With a null box nothing is bound, but AddText still accumulates text.
            if (m_txtBox != null )            
                _txtBox.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding { Source = this , Path= new PropertyPath("Content") , Mode = BindingMode.OneWay});                        
        }

        public void AddText( string _str )
        {
            // Adding to a null m_Content yields just the new text, so the first call needs no
            // initial value.
            m_Content += _str;
            if ( PropertyChanged != null )                
                PropertyChanged.Invoke( this , new PropertyChangedEventArgs("Content")); 
        }
    }
}

/*
 * Holds descriptive data about a registered tool together with its running flag and a native
 * handle. Only AutoLoad raises PropertyChanged, so a binding to any other property here is not
 * told when that property changes. ExprInfo is a separate holder for one integer value.
 */
using System;
using System.ComponentModel;
using TeltaTro.MelsaNex.Interop;

namespace GartaTix
{
    public class RegisteredToolInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string ImageUri { get; set; }

        public string Location { get; set; }

        public string Owner { get; set; }

        private bool autoload = false;
        public bool AutoLoad 
        {
            get { return autoload; }
            set
            {
                autoload = value;
                OnPropertyChanged("AutoLoad");
            }
        }

        /// <summary>
        /// Copying the delegate to a local first means a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public bool IsRunning { get; set; }

        public UIntPtr Handle { get; set; }
    }

    public class ExprInfo
    {
        public Int32 ExprType { get; set; }
    }
}

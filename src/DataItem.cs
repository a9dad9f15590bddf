/*
 * Holds one data item row (category, id, name, type, subtype and whether to install it) as a
 * bindable object. Every property setter except ManuallyAdded compares against the stored value
 * and raises PropertyChanged only on a real change. MainViewModel builds these rows from XML or
 * from the edit dialog, ticks Install, keeps ManuallyAdded rows when the defaults are reloaded,
 * and matches rows by Id.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ConfigureStatusMonitorServer
{
    public class DataItem : INotifyPropertyChanged
    {
        private string _category;
        private string _id;
        private string _name;
        private string _type;
        private string _subType;
        
        public string Category
        {
            get { return _category; }
            set
            {
                // Skipping equal values keeps bindings from seeing a change event, so assigning
                // the same text twice raises nothing.
                if (Equals(value, _category)) return;
                _category = value;
                OnPropertyChanged();
            }
        }

        public string Id
        {
            get { return _id; }
            set
            {
                if (Equals(value, _id)) return;
                _id = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (Equals(value, _name)) return;
                _name = value; 
                OnPropertyChanged();
            }
        }

        public string Type
        {
            get { return _type; }
            set
            {
                if (Equals(value, _type)) return;
                _type = value;
                OnPropertyChanged();
            }
        }

        public string SubType
        {
            get { return _subType; }
            set
            {
                if (Equals(value, _subType)) return;
                _subType = value;
                OnPropertyChanged();
            }
        }

        public bool _install;

        public bool Install
        {
            get { return _install; }
            set
            {
                if (Equals(value, _install)) return;
                _install = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This raises no PropertyChanged; it only marks rows entered through the add dialog so
        /// that a reload of the defaults keeps them.
        /// </summary>
        public bool ManuallyAdded { get; set; }

        public DataItem()
        {
        }

        public DataItem(
            string category, 
            string id, 
            string name, 
            string type, 
            string subType, 
            bool install)
        {
            // Assigning through the setters raises PropertyChanged for each property, though a
            // freshly built object has no subscribers yet.
            Category = category;
            Id = id;
            Name = name;
            Type = type;
            SubType = subType;
            Install = install;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

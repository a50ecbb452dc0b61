/*
 * Holds one reads collector's editable data as a bindable object that implements IReadsCollector,
 * so it can be passed to the list and edit view models wherever a collector is expected. Each
 * scalar setter stores the value and then raises a change notification, even when the new value
 * equals the old one.
 */
using Torroza.Controls.Mvvm;
using Torroza.Models.Models.ReadsCollectors;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;

namespace Torroza.Controls.ReadsCollectorsPanel.Classes
{
    public class ReadCollectorViewModel : ViewModelBase, IReadsCollector
    {
        private bool _isNew;
        private Guid _topicId;
        private string _login;
        private string _password;
        private string _description;
        /// <summary>
        /// Starts as an empty list, so a freshly constructed collector never exposes a null Routes.
        /// </summary>
        private ICollection<IRoute> _routes = new List<IRoute>();

        public bool IsNew
        {
            get => _isNew;
            set
            {
                _isNew = value;
                RaisePropertyChanged(nameof(IsNew));
            }
        }
        public Guid TopicId
        {
            get => _topicId;
            set
            {
                _topicId = value;
                RaisePropertyChanged(nameof(TopicId));
            }
        }
        public string Login
        {
            get => _login; set
            {
                _login = value;
                RaisePropertyChanged(nameof(Login));
            }
        }
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(nameof(Password));
            }
        }
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }
        /// <summary>
        /// Unlike the other properties, replacing Routes raises no change notification, so bindings
        /// to it are not refreshed by this setter.
        /// </summary>
        public ICollection<IRoute> Routes { get => _routes; set => _routes = value; }

        public ReadCollectorViewModel(Guid id)
        {
            // Writes the field directly, so construction raises no TopicId notification.
            _topicId = id;
        }



    }
}

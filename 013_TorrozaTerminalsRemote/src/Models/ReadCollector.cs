/*
 * Holds one reads collector, meaning a server topic with a login, password and description, plus
 * its routes. It also records whether the collector was only created locally or was loaded from a
 * server topic record. Routes start as an empty list under both constructors.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Models.ReadsCollectors;
using Torroza.Models.Routes;
using Torroza.Terminals.Remote.Dto;

namespace Torroza.Terminals.Remote.Models
{
    public class ReadCollector : IReadsCollector
    {
        private bool _isNew;
        private Guid _topicId;
        private string _login;
        private string _password;
        private string _description;
		private ICollection<IRoute> _routes = new List<IRoute>();

        public bool IsNew
        {
            get => _isNew;
            set => _isNew = value;
        }

        public Guid TopicId
        {
            get => _topicId;
            set => _topicId = value;
        }

        public string Login
        {
            get => _login;
            set => _login = value;
        }

        public string Password
        {
            get => _password;
            set => _password = value;
        }

        public string Description
        {
            get => _description;
            set => _description = value;
        }


	    public ICollection<IRoute> Routes
	    {
			get => _routes;
            set => _routes = value;
	    }

		/// <summary>
		/// Used for a collector not yet stored: only the id is set and IsNew is true, while login,
		/// password and description stay null.
		/// </summary>
		public ReadCollector(Guid id)
		{
            _topicId = id;

            IsNew = true;
		}

        /// <summary>
        /// Copies a topic received from the server and marks it as existing; routes are not taken
        /// from the DTO and stay an empty list.
        /// </summary>
        public ReadCollector(TopicLiteDto topic)
        {
            IsNew = false;

            TopicId = topic.TopicId;
            Login = topic.Login;
            Password = topic.Password;
            Description = topic.Description;
		}

    }
}

/*
 * Manages reads collectors and their routes through a REST server, storing each collector as a
 * topic and each route as a request under that topic. The constructor reads the licence once to
 * learn the server address. Each call then builds a fresh client, registers JSON handlers, sets
 * basic credentials read from the licence again and sends one request. A missing response, a
 * transport exception, an error message or a status other than 200, 201 or 202 becomes an
 * ApplicationException. Route calls act on the topic chosen by SetTopic, so SetTopic must come
 * before GetRoutes or SaveRoutes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using Autofac;
using GcmSharp.Serialization;
using Torroza.Models.Models.ReadsCollectors;
using Torroza.Models.Routes;
using Torroza.Models.Terminals;
using Torroza.Terminals.Remote.Dto;
using Torroza.Terminals.Remote.Extensions;
using Torroza.Terminals.Remote.Im4Models;
using Torroza.Terminals.Remote.Models;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Serializers;
using Route = Torroza.Terminals.Remote.Models.Route;

namespace Torroza.Terminals.Remote.Services
{
	public class WebReadsCollectorsService : IReadsCollectorsService
	{
        private readonly IFrameDecoder _frameDecoder;
        /// <summary>
        /// This is the topic used in the paths built by GetRoutes and SaveRoutes; it holds
        /// Guid.Empty until SetTopic is called.
        /// </summary>
        private Guid _topicId;
        /// <summary>
        /// This is the decoded licence that supplies the server address; it stays null when no
        /// licence code was found at construction.
        /// </summary>
        private Licence _licence;
        /// <summary>
        /// This is the base message for every ApplicationException raised here; the status code is
        /// appended when the server answers with an unexpected status.
        /// </summary>
        private readonly string _errorCallingApiMethod = "Wystąpił błąd podczas wywołania metody API serwera";
        /// <summary>
        /// Only these statuses count as success, so for example 204 No Content or any redirect
        /// status raises an exception.
        /// </summary>
        private readonly HttpStatusCode[] _okResponseCodes = new [] { HttpStatusCode.OK, HttpStatusCode.Created, HttpStatusCode.Accepted };
        private static readonly Random Random = new Random();

		public WebReadsCollectorsService(IFrameDecoder frameDecoder)
		{
			// The server address is fixed here at construction, while the credentials are read
			// again for every request in AddHeaders.
			_frameDecoder = frameDecoder ?? throw new ArgumentNullException(nameof(frameDecoder));
            SetBaseUrl();
		}

		public void SetTopic(Guid topicId)
		{
            _topicId = topicId;
		}

		public bool CheckCredentials()
		{
            return true;
		}

		public IReadsCollector Create()
		{
			// This only builds an unsaved collector with a fresh id; nothing reaches the server
			// until Add, and Add does not send this id.
			return new ReadCollector(Guid.NewGuid());
		}

		public IEnumerable<IReadsCollector> Get()
		{
			// The query object is passed along, but RunRequest never attaches a body to a GET, so
			// only the path reaches the server.
			var newUri = new GetTopics();
            var response = RunRequest<List<TopicLiteDto>>(Method.GET, "/topic", newUri);

			// The checks run in order: no response, then transport exception, then error message,
			// then status code; the first match decides which exception is thrown.
			if (response == null)
			{
				throw new ApplicationException(_errorCallingApiMethod);
			}
			if (response.ErrorException != null)
			{
				throw new ApplicationException(_errorCallingApiMethod, response.ErrorException);
			}
			if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
			{
				throw new ApplicationException(response.ErrorMessage);
			}
			if (!_okResponseCodes.Contains(response.StatusCode))
			{
				throw new ApplicationException($"{_errorCallingApiMethod} {response.StatusCode}");
			}

			// A successful answer without a body gives an empty array instead of null, and because
			// Select is lazy the DTOs are converted only as the caller enumerates.
			return response.Data?.Select(e => e.ToReadsCollector()) ?? new ReadCollector[0];
		}

		public IReadsCollector Get(Guid topicId)
		{
			var newUri = new GetTopic(topicId);
			var response = RunRequest<TopicLiteDto>(Method.GET, $"/topic/{topicId}", newUri);

			if (response == null)
			{
				throw new ApplicationException(_errorCallingApiMethod);
			}
			if (response.ErrorException != null)
			{
				throw new ApplicationException(_errorCallingApiMethod, response.ErrorException);
			}
			if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
			{
				throw new ApplicationException(response.ErrorMessage);
			}
			if (!_okResponseCodes.Contains(response.StatusCode))
			{
				throw new ApplicationException($"{_errorCallingApiMethod} {response.StatusCode}");
			}

			// Null is returned when the server succeeds but sends no topic data; otherwise the
			// collector is marked as not new.
			return response.Data == null ? null : new ReadCollector(response.Data);
		}

		public void Add(IReadsCollector collector)
		{
		    // Only login, password and description are sent, so the local TopicId and routes of
		    // the collector are not part of the command.
		    var newUri = new AddTopicCommand(collector.Login, collector.Password, collector.Description);
            var response = RunRequest(Method.POST, $"/topic", newUri);

            if (response == null)
			{
				throw new ApplicationException(_errorCallingApiMethod);
			}
			if (response.ErrorException != null)
			{
				throw new ApplicationException(_errorCallingApiMethod, response.ErrorException);
			}
			if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
			{
				throw new ApplicationException(response.ErrorMessage);
			}
			if (!_okResponseCodes.Contains(response.StatusCode))
			{
				throw new ApplicationException($"{_errorCallingApiMethod} {response.StatusCode}");
			}
		}

        public void Update(IReadsCollector collector)
        {
            // The password is not part of an update; it changes only through ChangePassword.
            var newUri = new UpdateTopicCommand(collector.TopicId, collector.Login, collector.Description);
            var response = RunRequest(Method.PUT, $"/topic/{collector.TopicId}", newUri);

            if (response == null)
            {
                throw new ApplicationException(_errorCallingApiMethod);
            }
            if (response.ErrorException != null)
            {
                throw new ApplicationException(_errorCallingApiMethod, response.ErrorException);
            }
            if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
            {
                throw new ApplicationException(response.ErrorMessage);
            }
            if (!_okResponseCodes.Contains(response.StatusCode))
            {
                throw new ApplicationException($"{_errorCallingApiMethod} {response.StatusCode}");
            }
        }

        public void Delete(Guid topicId)
        {
            var newUri = new DeleteTopicCommand(topicId);
            // Like every non-GET call here, the command object is also serialized into a JSON body
            // of the DELETE.
            var response = RunRequest(Method.DELETE, $"/topic/{topicId}", newUri);

            if (response == null)
            {
                throw new ApplicationException(_errorCallingApiMethod);
            }
            if (response.ErrorException != null)
            {
                throw new ApplicationException(_errorCallingApiMethod, response.ErrorException);
            }
            if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
            {
                throw new ApplicationException(response.ErrorMessage);
            }
            if (!_okResponseCodes.Contains(response.StatusCode))
            {
                throw new ApplicationException($"{_errorCallingApiMethod} {response.StatusCode}");
            }
        }

        public void ChangePassword(Guid topicId, string newPassword)
        {
            var newUri = new UpdatePasswordCommand(topicId, newPassword);
            var response = RunRequest(Method.PUT, $"/topic/{topicId}/change-password", newUri);

            if (response == null)
            {
                throw new ApplicationException(_errorCallingApiMethod);
            }
            if (response.ErrorException != null)
            {
                throw new ApplicationException(_errorCallingApiMethod, response.ErrorException);
            }
            if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
            {
                throw new ApplicationException(response.ErrorMessage);
            }
            if (!_okResponseCodes.Contains(response.StatusCode))
            {
                throw new ApplicationException($"{_errorCallingApiMethod} {response.StatusCode}");
            }
        }

        public ICollection<IRoute> GetRoutes()
        {
            // One list call is followed by one GET per listed request, so a topic with 3 requests
            // costs 4 calls; any failed call throws, and none of the routes built so far are
            // returned.
            ICollection<IRoute> newRoutes = new Collection<IRoute>();

            var newUri = new GetRequestsList(_topicId);
            var response = RunRequest<List<RequestLiteDto>>(Method.GET, $"/topic/{_topicId}/requests", newUri);

            if (response == null)
            {
                throw new ApplicationException(_errorCallingApiMethod);
            }
            if (response.ErrorException != null)
            {
                throw new ApplicationException(_errorCallingApiMethod, response.ErrorException);
            }
            if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
            {
                throw new ApplicationException(response.ErrorMessage);
            }
            if (!_okResponseCodes.Contains(response.StatusCode))
            {
                throw new ApplicationException($"{_errorCallingApiMethod} {response.StatusCode}");
            }

            // Routes are built in the order the list call returned the requests.
            foreach (var item in response.Data)
            {
                var newRequestUri = new GetRequest(_topicId, item.RequestId);
                var newRequestResponse = RunRequest<RequestDto>(Method.GET, $"/topic/{_topicId}/request/{item.RequestId}", newRequestUri);

                if (newRequestResponse == null)
                {
                    throw new ApplicationException(_errorCallingApiMethod);
                }
                if (newRequestResponse.ErrorException != null)
                {
                    throw new ApplicationException(_errorCallingApiMethod, newRequestResponse.ErrorException);
                }
                if (!string.IsNullOrWhiteSpace(newRequestResponse.ErrorMessage))
                {
                    throw new ApplicationException(newRequestResponse.ErrorMessage);
                }
                if (!_okResponseCodes.Contains(newRequestResponse.StatusCode))
                {
                    throw new ApplicationException($"{_errorCallingApiMethod} {newRequestResponse.StatusCode}");
                }

                var newRoute = Route.Create(newRequestResponse.Data);
                newRoutes.Add(newRoute);
            }

            return newRoutes;
        }

        /// <summary>
        /// This replaces all stored routes of the current topic: it lists the existing requests,
        /// deletes each one, then posts one request per given route. Each call throws on failure,
        /// so a failure part way through leaves the deletions and additions already done in place
        /// on the server.
        /// </summary>
        public void SaveRoutes(ICollection<IRoute> routes)
        {
            //Pobranie listy requestów
            var newListUri = new GetRequestsList(_topicId);
            var newListResponse = RunRequest<List<RequestLiteDto>>(Method.GET, $"/topic/{_topicId}/requests", newListUri);

            if (newListResponse == null)
            {
                throw new ApplicationException(_errorCallingApiMethod);
            }
            if (newListResponse.ErrorException != null)
            {
                throw new ApplicationException(_errorCallingApiMethod, newListResponse.ErrorException);
            }
            if (!string.IsNullOrWhiteSpace(newListResponse.ErrorMessage))
            {
                throw new ApplicationException(newListResponse.ErrorMessage);
            }
            if (!_okResponseCodes.Contains(newListResponse.StatusCode))
            {
                throw new ApplicationException($"{_errorCallingApiMethod} {newListResponse.StatusCode}");
            }

            //Usunięcie wszystkich routów
            foreach (var item in newListResponse.Data)
            {
                var newDeleteUri = new DeleteRequestCommand(_topicId, item.RequestId);
                var newDeleteResponse = RunRequest(Method.DELETE, $"/topic/{_topicId}/request/{item.RequestId}", newDeleteUri);

                if (newDeleteResponse == null)
                {
                    throw new ApplicationException(_errorCallingApiMethod);
                }
                if (newDeleteResponse.ErrorException != null)
                {
                    throw new ApplicationException(_errorCallingApiMethod, newDeleteResponse.ErrorException);
                }
                if (!string.IsNullOrWhiteSpace(newDeleteResponse.ErrorMessage))
                {
                    throw new ApplicationException(newDeleteResponse.ErrorMessage);
                }
                if (!_okResponseCodes.Contains(newDeleteResponse.StatusCode))
                {
                    throw new ApplicationException($"{_errorCallingApiMethod} {newDeleteResponse.StatusCode}");
                }
            }

            //Dodanie aktualnej listy routów
            foreach (var item in routes)
            {
                // The device list for a route is built by blocking until the asynchronous
                // GenerateRequest completes, so routes are generated and posted strictly one after
                // another.
                var devices = WebRoutesService.GenerateRequest(item).ConfigureAwait(true).GetAwaiter().GetResult();
                // Each request is stamped with local time taken just before its own POST, so
                // routes in one save can carry slightly different times.
                var newAddUri = new AddRequestCommand(_topicId, item.Name, DateTime.Now, devices);
                var newAddResponse = RunRequest(Method.POST, $"/topic/{_topicId}/request", newAddUri);

                if (newAddResponse == null)
                {
                    throw new ApplicationException(_errorCallingApiMethod);
                }
                if (newAddResponse.ErrorException != null)
                {
                    throw new ApplicationException(_errorCallingApiMethod, newAddResponse.ErrorException);
                }
                if (!string.IsNullOrWhiteSpace(newAddResponse.ErrorMessage))
                {
                    throw new ApplicationException(newAddResponse.ErrorMessage);
                }
                if (!_okResponseCodes.Contains(newAddResponse.StatusCode))
                {
                    throw new ApplicationException($"{_errorCallingApiMethod} {newAddResponse.StatusCode}");
                }
            }
        }

        /// <summary>
        /// Registers the Newtonsoft serializer for every JSON-like content type, so typed responses
        /// are deserialized with it. It also sets basic authentication from the login and password
        /// in the licence.
        /// </summary>
        private void AddHeaders(RestClient client)
        {
            client.AddDefaultHeader("X-Requested-With", "XMLHttpRequest");

            client.AddHandler("application/json", NewtonsoftJsonSerializer.Default);
            client.AddHandler("text/json", NewtonsoftJsonSerializer.Default);
            client.AddHandler("text/x-json", NewtonsoftJsonSerializer.Default);
            client.AddHandler("text/javascript", NewtonsoftJsonSerializer.Default);
            client.AddHandler("*+json", NewtonsoftJsonSerializer.Default);

            using (var scope = Torroza.Models.Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<IIm4LicenceService>();

                // The licence is fetched and decoded again here instead of taken from _licence, so
                // the credentials follow the licence current at request time while the server
                // address stays the one from construction.
                var code = service.GetLicence();
                var licence = service.DecodeLicence(code);

                var login = licence.Login;
                var password = licence.Password;

                client.Authenticator = new HttpBasicAuthenticator(login, password);
            }
        }

        /// <summary>
        /// Sends one request without typed data: it checks the server address, builds a new client
        /// with headers and credentials, and adds the optional command as a JSON body.
        /// </summary>
        private IRestResponse RunRequest(Method method, string relativeUri, object parameter = null)
        {
            // _licence must already have been set by SetBaseUrl; a licence without a server
            // address throws NoNullAllowedException before any client is built.
            if (_licence.ServerUrl == null)
            {
                throw new NoNullAllowedException(nameof(_licence.ServerUrl));
            }

            var client = new RestClient(_licence.ServerUrl);
            AddHeaders(client);

            var request = new RestRequest(relativeUri, method);
            request.AddHeader("Content-Type", "application/json; charset=utf-8");
            request.AddHeader("Accept", "application/json");

            // A body is attached whenever a command object is given, for DELETE as well as POST and
            // PUT; a GET request carries none.
            if (parameter != null && method != Method.GET)
            {
                // Null properties are left out, numbers and dates use invariant culture (12.5,
                // never 12,5), and reference preservation adds an $id marker to each serialized
                // object.
                var serialized = JsonConvert.SerializeObject
                (
                    parameter,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        Culture = CultureInfo.InvariantCulture,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects
                    }
            	);

                request.AddParameter("application/json", serialized, ParameterType.RequestBody);
            }

            return client.Execute(request);
        }

        /// <summary>
        /// This works like the untyped overload, except that RestSharp deserializes the response
        /// body into T through the handlers registered in AddHeaders.
        /// </summary>
        private IRestResponse<T> RunRequest<T>(Method method, string relativeUri, object parameter = null) where T : new()
        {
            if (_licence.ServerUrl == null)
            {
                throw new NoNullAllowedException(nameof(_licence.ServerUrl));
            }

            var client = new RestClient(_licence.ServerUrl);
            AddHeaders(client);

            var request = new RestRequest(relativeUri, method);
            request.AddHeader("Content-Type", "application/json; charset=utf-8");
            request.AddHeader("Accept", "application/json");

            if (parameter != null && method != Method.GET)
            {
                var serialized = JsonConvert.SerializeObject
                (
                    parameter,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        Culture = CultureInfo.InvariantCulture,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects
                    }
            	);

                request.AddParameter("application/json", serialized, ParameterType.RequestBody);
            }

            return client.Execute<T>(request);
        }

        /// <summary>
        /// Runs once, from the constructor.
        /// </summary>
        private void SetBaseUrl()
        {
            using (var scope = Torroza.Models.Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<IIm4LicenceService>();

                var code = service.GetLicence();
                // A blank licence code returns early and leaves _licence null, so every later
                // request fails before any client is built.
                if (string.IsNullOrWhiteSpace(code))
                {
                    return;
                }

                _licence = service.DecodeLicence(code);
            }
        }

	}
}

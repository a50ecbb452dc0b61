/*
 * Manages reads collectors by topic id: it creates, fetches one or all, adds, updates and deletes
 * them, changes passwords and checks credentials. GetRoutes and SaveRoutes take no topic id,
 * unlike the calls that act on a single collector.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Models.Models.ReadsCollectors
{
    public interface IReadsCollectorsService
    {

        void SetTopic(Guid topicId);

        bool CheckCredentials();

        IReadsCollector Create();

        IReadsCollector Get(Guid topicId);

        IEnumerable<IReadsCollector> Get();

        void Add(IReadsCollector collector);

        void Update(IReadsCollector collector);

	    void ChangePassword(Guid topicId, string newPassword);

		void Delete(Guid topicId);

	    ICollection<IRoute> GetRoutes();

	    void SaveRoutes(ICollection<IRoute> routes);
    }
}

/*
 * A reads collector is keyed by topic id, has an editable login, password and description, and
 * carries an IsNew flag.
 */
using System;
using Torroza.Models.Routes;

namespace Torroza.Models.Models.ReadsCollectors
{
    public interface IReadsCollector
    {
        bool IsNew { get; }

        Guid TopicId { get; }

        string Login { get; set; }

        string Password { get; set; }

        string Description { get; set; }
    }
}

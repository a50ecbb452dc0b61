/*
 * Json.NET contract resolver that lets the Autofac container build objects during deserialization.
 * For a type registered in the container, the default creator resolves it from there. Other types
 * keep Json.NET's normal creation.
 */
using Autofac;
using Newtonsoft.Json.Serialization;

namespace Torroza.Terminals.Remote.Converters
{
    public class AutofacContractResolver : DefaultContractResolver
    {
        private readonly IContainer _container;

        public AutofacContractResolver(IContainer container)
        {
            _container = container;
        }

        protected override JsonObjectContract CreateObjectContract(System.Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);

            if (_container.IsRegistered(objectType))
            {
                // The lambda resolves on each object creation rather than once here, so the
                // registration's lifetime decides whether instances are shared.
                contract.DefaultCreator = () => _container.Resolve(objectType);
            }

            return contract;
        }
    }
}

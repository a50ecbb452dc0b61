/*
 * Carries the map_access flag parsed from the map access reply.
 */
namespace Torroza.Services
{
    public class GetMapAccessResponse
    {
        public bool map_access { get; set; }
    }
}

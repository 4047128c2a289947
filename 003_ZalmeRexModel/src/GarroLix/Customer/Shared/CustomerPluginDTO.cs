/*
 * Describes a plugin and its files, nested as a tree through ChildPlugins.
 */
using System.Collections.Generic;

namespace GarroLix.Customer.Shared
{
    public class CustomerPluginDTO
    {
        public CustomerPluginDTO()
        {
            // Starting with an empty list lets code walk ChildPlugins without a null check, unless
            // a caller later assigns null.
            ChildPlugins = new List<CustomerPluginDTO>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string VersionName { get; set; }
        public string Type { get; set; }
        public string DocumentationFile { get; set; }
        public string PluginFile { get; set; }
        public int ParentId { get; set; }
        public bool IsEnable { get; set; }
        public string VideoFile { get; set; }

        public List<CustomerPluginDTO> ChildPlugins { get; set; }
    }
}

/*
 * Marks a class for MEF export as IPlugin and also serves as its metadata view. MEF can build the
 * view from the export's metadata dictionary through the dictionary constructor, which gives
 * Lazy<IPlugin, PluginAttribute> its Name, Path, Role and other values.
 */
namespace Zenronex.Plugins.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PluginAttribute : ExportAttribute
    {
        public PluginAttribute() : base(typeof(IPlugin))
        {
        }

        /// <summary>
        /// Only keys present in the dictionary are copied; absent ones keep their default, so Role
        /// stays NONE and Permission 0 unless supplied. Each cast needs a value of that exact type,
        /// or it throws InvalidCastException.
        /// </summary>
        public PluginAttribute(IDictionary<string, object> attributes) : base(typeof(IPlugin))
        {
            Console.WriteLine(attributes);

            if (attributes.ContainsKey("Name"))
                Name = (string)attributes["Name"];

            if (attributes.ContainsKey("Path"))
                Path = (string)attributes["Path"];

            if (attributes.ContainsKey("Description"))
                Description = (string)attributes["Description"];

            if (attributes.ContainsKey("Version"))
                Version = (string)attributes["Version"];

            if (attributes.ContainsKey("Icon"))
                Icon = (string)attributes["Icon"];

            if (attributes.ContainsKey("Role"))
                Role = (Security.Role)attributes["Role"];

            // The unboxing cast works only on a boxed UInt64, not on a boxed int.
            if (attributes.ContainsKey("Permission"))
                Permission = (UInt64)attributes["Permission"];
        }

        [System.ComponentModel.Browsable(true)]
        public string Name { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string Path { get; set; }

        [System.ComponentModel.Browsable(true)]
        public string Description { get; set; }

        [System.ComponentModel.Browsable(true)]
        public string Version { get; set; }

        /// <summary>
        /// DefaultValue only informs designers and serializers; it does not set the property, which
        /// starts at NONE.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue(Security.Role.USER)]
        public Security.Role Role { get; set; }

        [System.ComponentModel.Browsable(false)]
        public UInt64 Permission { get; set; }

        public String Icon { get; set; }
    }
}

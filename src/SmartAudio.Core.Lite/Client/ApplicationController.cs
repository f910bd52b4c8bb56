/*
 * Builds the application's settings from one XML config file. The constructor loads the document
 * and runs the same reflection pass, Fill, over the root's attributes twice: once into the
 * controller's own window properties and once into the SmartAudioConfiguration flags, so one
 * attribute can set a property on either object. ReadFeature then turns the nested Feature
 * elements into a tree of DefaultClient nodes, which FeatureEnumerator exposes.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using SmartAudio.Core.Interfaces;

namespace SmartAudio.Core.Client
{
    /// <summary>
    /// Reads the config file: the window settings and flags from the root element's attributes, and the Feature tree.
    /// </summary>
    public class ApplicationController : IApplicationController
    {
        private readonly SmartAudioConfiguration _configuration = new SmartAudioConfiguration();

        public ApplicationController(string configFile)
        {
            XElement root = XDocument.Load(configFile).Root;
            Fill(this, root);
            Fill(this._configuration, root);
            // The root must have a Feature child: Element returns null when there is none, and
            // Fill then fails on it.
            this.FeatureEnumerator = ReadFeature(root.Element("Feature"));
        }

        public string ApplicationName { get; set; }

        public SmartAudioWindowStyle ApplicationWindowStyle { get; set; }

        public double DefaultWindowWidth { get; set; }

        public double DefaultWindowHeight { get; set; }

        public double CornerRadiusX { get; set; }

        public double CornerRadiusY { get; set; }

        public AudioClient FeatureEnumerator { get; private set; }

        public SmartAudioConfiguration Configuration
        {
            get { return this._configuration; }
        }

        private static AudioClient ReadFeature(XElement element)
        {
            DefaultClient feature = new DefaultClient();
            Fill(feature, element);
            // Only direct Feature children are read, in document order, so the tree mirrors the
            // XML nesting.
            foreach (XElement child in element.Elements("Feature"))
            {
                feature.ChildItemObjects.Add(ReadFeature(child));
            }

            return feature;
        }

        /// <summary>
        /// Sets each property of the target that an attribute of the element names.
        /// </summary>
        private static void Fill(object target, XElement element)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName);
                // Attributes that name no writable property are skipped silently; Configuration,
                // which has no setter, is one of these.
                if (property == null || !property.CanWrite)
                {
                    continue;
                }

                // Enum-typed properties parse the text by member name, so "Rounded" gives
                // SmartAudioWindowStyle.Rounded. Other types convert with the invariant culture,
                // so "800.5" means 800.5 on every machine. Text that cannot be parsed throws out
                // of the constructor.
                object value = property.PropertyType.IsEnum
                    ? Enum.Parse(property.PropertyType, attribute.Value)
                    : Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(target, value);
            }
        }
    }
}

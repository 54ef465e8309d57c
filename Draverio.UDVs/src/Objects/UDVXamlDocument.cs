/*
 * Loads a XAML resource dictionary from a URI and turns its ControlTemplate, DataTemplate and
 * Style entries into keyed wrapper objects. The constructor loads the dictionary at once by
 * setting its Source. GetObjects scans the dictionary on its first call and returns that same
 * cached list on every later call, including calls made through the interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.UDVs.Objects
{
    public class UDVXamlDocument : Common.UDVs.Objects.IUDVXamlDocument
    {
        private Uri uri;
        private ResourceDictionary resourcedictionary;
        private List<UDVXamlObject> objects;

        public UDVXamlDocument(string _uri)
        {
            // new Uri(string) throws UriFormatException on a relative or malformed string, so _uri
            // must be absolute.
            uri = new Uri(_uri);
            resourcedictionary = new ResourceDictionary();
            objects = null;
            resourcedictionary.Source = uri;
        }

        public Uri Uri
        {
            get
            {
                return uri;
            }
        }

        public ResourceDictionary ResourceDictionary
        {
            get
            {
                return resourcedictionary;
            }
        }

        public IEnumerable<UDVXamlObject> GetObjects()
        {
            // The cached list is returned as is, so entries added to the dictionary after the
            // first call never appear.
            if (objects != null) return objects;
            objects = new List<UDVXamlObject>();
            foreach (object entry in resourcedictionary)
            {
                if (entry is DictionaryEntry)
                {
                    DictionaryEntry res = (DictionaryEntry)entry;
                    if (res.Value is ControlTemplate)
                    {
                        ControlTemplate item = (ControlTemplate)res.Value;
                        UDVXamlControlTemplate template = new UDVXamlControlTemplate(res.Key.ToString(), item);
                        objects.Add(template);
                    }
                    if (res.Value is DataTemplate)
                    {
                        DataTemplate item = (DataTemplate)res.Value;
                        UDVXamlDataTemplate template = new UDVXamlDataTemplate(res.Key.ToString(), item);
                        objects.Add(template);
                    }
                    if (res.Value is Style)
                    {
                        Style item = (Style)res.Value;
                        // Keys are turned into strings with ToString; an implicit style keyed by
                        // the Button type gets the key "System.Windows.Controls.Button".
                        UDVXamlStyle style = new UDVXamlStyle(res.Key.ToString(), item);
                        objects.Add(style);
                    }
                }
            }
            return objects;
        }
        IEnumerable<Common.UDVs.Objects.IUDVXamlObject> Common.UDVs.Objects.IUDVXamlDocument.GetObjects()
        {
            return GetObjects();
        }
    }
}

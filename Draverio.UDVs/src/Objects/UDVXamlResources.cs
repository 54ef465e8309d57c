/*
 * Holds a list of XAML documents and a key index of the objects they contain, and keeps the index
 * in step with the list through a CollectionChanged handler. All lookups go through the index, not
 * the documents. When two documents hold objects with the same key, the first one registered keeps
 * the key and the others are ignored until it is removed.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVXamlResources : IUDVXamlResources
    {
        // ====================================================================================================

        private ObservableCollection<UDVXamlDocument> documents;
        /// <summary>
        /// Maps each key to the object from the document that registered it first.
        /// </summary>
        private Dictionary<string, UDVXamlObject> objectdictionary;

        // ====================================================================================================

        public UDVXamlResources()
        {
            documents = new ObservableCollection<UDVXamlDocument>();

            objectdictionary = new Dictionary<string, UDVXamlObject>();

            // Subscribing here means every change to Documents updates the index before the call
            // that changed the list returns.
            documents.CollectionChanged += OnDocumentsChanged;
        }

        // ====================================================================================================

        public IList<UDVXamlDocument> Documents { get { return documents; } }
        public IDictionary<string, UDVXamlObject> ObjectDictionary { get { return objectdictionary; } }

        // ====================================================================================================

        public IEnumerable<IUDVXamlDocument> GetDocuments()
        {
            return Documents;
        }

        public IEnumerable<T> GetObjects<T>() where T : IUDVXamlObject
        {
            // Filters on the runtime type of each stored object.
            return ObjectDictionary.Values.Where(_obj=>_obj is T).Cast<T>();
        }

        /// <summary>
        /// IsSubclassOf is strict: for targettype Control a template or style aimed at Button is
        /// returned but one aimed at Control itself is not; objects that are neither templates nor
        /// styles are dropped.
        /// </summary>
        public IEnumerable<T> GetObjectsWithTargetType<T>(Type targettype) where T:IUDVXamlObject
        {
            return GetObjects<T>().Where(
                _obj =>
                {
                    if(_obj is IUDVXamlControlTemplate)
                        return (_obj as IUDVXamlControlTemplate).Template.TargetType.IsSubclassOf(targettype);
                    if(_obj is IUDVXamlStyle)
                        return (_obj as IUDVXamlStyle).Style.TargetType.IsSubclassOf(targettype);
                    return false;
                });
        }

        public IUDVXamlObject GetObject(string key)
        {
            UDVXamlObject obj = null;

            // TryGetValue leaves obj null for an unknown key, so a missing key yields null; a null
            // key throws ArgumentNullException.
            ObjectDictionary.TryGetValue(key, out obj);

            return obj;
        }

        // ====================================================================================================

        protected void ObjectDictionaryAdd(UDVXamlDocument doc)
        {
            // A key already held by another document keeps its current object.
            foreach(UDVXamlObject xamlobj in doc.GetObjects())
                if(!objectdictionary.ContainsKey(xamlobj.Key))
                    objectdictionary.Add(xamlobj.Key, xamlobj);
        }

        protected void ObjectDictionaryRemove(UDVXamlDocument doc)
        {
            foreach(UDVXamlObject xamlobj in doc.GetObjects())
                if(objectdictionary.ContainsKey(xamlobj.Key))
                    if(objectdictionary[xamlobj.Key] == xamlobj)
                        objectdictionary.Remove(xamlobj.Key);
        }

        // ====================================================================================================

        private void OnDocumentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset comes from Clear, which gives no old items, so the index is rebuilt from
            // whatever documents remain.
            if(e.Action == NotifyCollectionChangedAction.Reset)
            {
                objectdictionary.Clear();

                foreach(UDVXamlDocument doc in documents)
                    ObjectDictionaryAdd(doc);
            }
            else
            {
                // Remove, Replace and Move all give old items; after removing them every remaining
                // document is re-added so freed keys go to the next document in list order.
                if(e.OldItems != null)
                {
                    foreach(UDVXamlDocument doc in e.OldItems)
                        ObjectDictionaryRemove(doc);

                    // Keys freed by the removal are taken over by the remaining documents.
                    foreach(UDVXamlDocument doc in documents)
                        ObjectDictionaryAdd(doc);
                }

                // For a plain Add there are no old items, so the new document only fills keys no
                // other document holds.
                if(e.NewItems != null)
                    foreach(UDVXamlDocument doc in e.NewItems)
                        ObjectDictionaryAdd(doc);
            }
        }

        // ====================================================================================================
    }
}

/*
 * Picks the node class for a WindbgItem by matching its m_type against registered factories,
 * falling back to a plain WindbgItemReflectionNode.
 */
using OfflineScrutinizer.ReflectionNodes;
using System.Collections.Generic;

namespace OfflineScrutinizer
{
    public class WindbgItemsReflectionNodesFactory
    {
        private List<IWindbgItemsReflectionNodeFactory> m_factories = new List<IWindbgItemsReflectionNodeFactory>();

        public WindbgItemsReflectionNodesFactory()
        {
            AddFactory(new TreeObjectWindbgItemsReflectionNodeFactory());
            AddFactory(new ISerializableWindbgItemsReflectionNodeFactory());
        }

        public void AddFactory(IWindbgItemsReflectionNodeFactory factory)
        {
            m_factories.Add(factory);
        }

        /// <summary>
        /// Factories are tried in registration order and the first whose Type equals m_type wins,
        /// so the two built-in factories take precedence over later ones with the same Type.
        /// </summary>
        public WindbgItemReflectionNode CreateNode(WindbgItem item)
        {
            foreach (var factory in m_factories)
            {
                if (item.m_type == factory.Type)
                    return factory.CreateNode(item, this);
            }

            return new WindbgItemReflectionNode(item, this);
        }
    }
}

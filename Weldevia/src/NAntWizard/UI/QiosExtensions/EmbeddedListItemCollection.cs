/*
 * Exposes a QPartCollection as a typed list of QCompositeItem. Each core list operation is
 * forwarded to the wrapped collection, and ListBase builds its other list members on these
 * overrides. Nothing is stored here, so every change lands straight in the wrapped collection.
 */
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.QiosExtensions
{
	public class EmbeddedListItemCollection : Wintellect.PowerCollections.ListBase<QCompositeItem>
	{
		private QPartCollection baseCollection;

		public EmbeddedListItemCollection(QPartCollection baseCollection)
		{
			Contract.CheckNotNull(baseCollection);

			this.baseCollection = baseCollection;
		}

		public override void Clear()
		{
			baseCollection.Clear();
		}

		public override int Count
		{
			get { return baseCollection.Count; }
		}

		public override void Insert(int index, QCompositeItem item)
		{
			baseCollection.Insert(index, item);
		}

		public override void RemoveAt(int index)
		{
			baseCollection.RemoveAt(index);
		}

		public override void Add(QCompositeItem item)
		{
			baseCollection.Add(item);
		}

		public override QCompositeItem this[int index]
		{
			// The getter casts each part, so a part of another type in the wrapped collection
			// makes it throw InvalidCastException.
			get { return (QCompositeItem) baseCollection[index]; }
			set { baseCollection[index] = value; }
		}
	}
}

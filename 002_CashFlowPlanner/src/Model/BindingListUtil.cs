/*
 * Replaces a caller's BindingList with a fresh one holding the same items in order.
 */
using System.ComponentModel;

namespace CashFlowPlanner.Model
{
    public static class BindingListUtil
    {
        public static void Rebind<T>( ref BindingList<T> theList )
        {
            // Old list is kept only as the copy source.
            BindingList<T> list = theList;
            theList = new BindingList<T>();
            foreach ( T item in list )
            {
                theList.Add( item );
            }
            theList.ResetBindings();
            theList.AllowRemove = true;
        }
    }
}

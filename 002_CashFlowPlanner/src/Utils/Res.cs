/*
 * Wraps generated string resource IDs with a static lookup through the application context.
 */
using Android.App;

namespace CashFlowPlanner.Utils
{
    public class Res : CashFlowPlanner.Resource.String
    {
        private Res() : base( 0 )
        {
        }

        public static string Str( int resID )
        {
            return Application.Context.Resources.GetString( resID );
        }
    }
}

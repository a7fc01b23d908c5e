/*
 * Lists the calendar units, from Second up to Year, as named interval values.
 */
namespace Comm
{ 
    public enum DateInterval { Second , 
        Minute , 
        Hour , 
        Day , 
        Week , 
        Month , 
        Quarter , 
        Year , 
    }


}

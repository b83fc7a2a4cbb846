/*
 * Update kinds numbered 0 to 3, with None as the default.
 */
namespace SyleTec.Runtime.Classes
{
    public enum UpdateAction
    {
        None = 0,
        Insert,
        Update,
        Delete
    }
}

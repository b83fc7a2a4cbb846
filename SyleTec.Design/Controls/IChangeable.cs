/*
 * Declares a contract for types that expose an OnChange event to subscribers.
 */
using System;

namespace SyleTec.Design.Controls {
    public interface IChangeable {
        event EventHandler<EventArgs> OnChange;
    }
}

/*
 * One validation rule: a type, a string parameter and a message.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IValidation
    {
        String Type { get; set; }

        String Param { get; set; }

        IMessage Message { get; set; }
    }
}

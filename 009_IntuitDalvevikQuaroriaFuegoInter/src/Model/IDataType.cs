/*
 * Describes the data type behind a binding: a type name, a default held as a string, and a list of
 * validations.
 */
using System;
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Services;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface IDataType
    {
        string Type { get; set; }

        string Default { get; set; }

        List<IValidation> Validations { get; set; }
    }
}

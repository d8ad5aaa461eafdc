/*
 * Describes one layout control by id, type and parent asset, with a getter-only list of
 * screen-size entries.
 */
using System;
using System.Collections.Generic;
using Intuit.Dalvevik.Quaroria.Fuego.Player.Model;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Config
{
    public interface IControl
    {
        string Id { get; set; }
        string Parentasset { get; set; }
        List<IScreensize> ScreenSize { get; }
        string Type { get; set; }
    }
}

/*
 * A login panel with no members of its own; all its behavior comes from BaseLoginPanel.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class LoginPanel : BaseLoginPanel
    {
    }
}

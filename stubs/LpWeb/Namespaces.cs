// Stand-ins for two libraries of the licence service's maker that can't be had: the Tools and user-settings pages
// name them in using lines (HTTP communication, the wizards' event log) but call nothing of them, so they are empty.
namespace HTTPCommunikation { }
namespace teldarex.Core.Classes.LpWizards.Eventlog { }

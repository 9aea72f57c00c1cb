using Borland.Delphi;
using edbremote;
namespace edbremote {
} // end of namespace edbremote

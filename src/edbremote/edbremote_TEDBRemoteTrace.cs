using Borland.Delphi;
namespace edbremote {
} // end of namespace edbremote

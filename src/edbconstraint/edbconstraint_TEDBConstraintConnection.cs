using Borland.Delphi;
namespace edbconstraint {
} // end of namespace edbconstraint

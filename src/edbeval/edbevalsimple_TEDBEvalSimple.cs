using Borland.Delphi;
using edbcfi;
using edbcomps;
using edberr;
namespace edbeval {
} // end of namespace edbeval

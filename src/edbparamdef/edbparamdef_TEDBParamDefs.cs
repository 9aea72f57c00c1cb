namespace edbparamdef {
} // end of namespace edbparamdef

namespace edbconstraint {
} // end of namespace edbconstraint

namespace edbexpr {
} // end of namespace edbexpr

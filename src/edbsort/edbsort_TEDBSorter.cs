namespace edbsort {
} // end of namespace edbsort

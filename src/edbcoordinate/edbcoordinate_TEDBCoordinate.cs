namespace edbcoordinate {
} // end of namespace edbcoordinate

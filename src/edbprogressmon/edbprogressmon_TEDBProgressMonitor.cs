namespace edbprogressmon {
} // end of namespace edbprogressmon

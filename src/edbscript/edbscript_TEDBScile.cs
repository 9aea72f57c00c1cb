namespace edbscript {
} // end of namespace edbscript

namespace edberror
{

}

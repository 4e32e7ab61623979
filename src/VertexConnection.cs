using System.Collections.Generic;

//the indices of the other vertices that share this vertex's rest position
public class VertexConnection
{
    public List<int> connections = new List<int>();
}

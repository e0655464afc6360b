#!/usr/bin/env python3
"""Builds data/Templates/<name>.s3db from data/Templates/<name>.sql (the program's template databases)."""
import os, sqlite3, glob
d = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'data', 'Templates')
for sql in glob.glob(os.path.join(d, '*.sql')):
    db = sql[:-4] + '.s3db'
    if os.path.exists(db):
        os.remove(db)
    con = sqlite3.connect(db)
    con.executescript(open(sql, encoding='utf-8').read())
    con.commit()
    con.close()
    print(db)
